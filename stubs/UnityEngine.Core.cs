// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, Coroutine, WaitForSeconds): the members the game calls, with Unity's lifecycle. The frame loop
// and lifecycle bookkeeping live in Engine (internal); the host's side is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns only the name. Unity's Object.ToString also adds the type in parentheses, so log
        /// lines and string joins read differently here.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Engine.Instantiate(original, position, rotation, parent);
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.destroyQueue.Add((obj, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of whatever hierarchy the target sits in. Unity applies
            // DontDestroyOnLoad only to root objects and only logs a warning for a child, which is
            // then unloaded with its scene.
            if (go) go.transform.root.gameObject.dontDestroy = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal bool activeFlag = true;
        internal bool dontDestroy;
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted. Unity throws when code sets a tag that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.roots.Add(this);
        }

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeFlag || destroyed) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            Engine.HierarchyChanged(this, was);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.type) == null) AddComponent(req.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Engine.CreateSerializedEvents(c);
            components.Add(c);
            if (c is MonoBehaviour mb && !Engine.building && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components) if (!c.destroyed && c is T t) list.Add(t);
            foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, list);
        }

        /// <summary>
        /// Matches the whole name only. Unity reads a name containing '/' as a path through the
        /// hierarchy, which this stub never does, so such a name finds an object only if one is
        /// literally named that way.
        /// </summary>
        public static GameObject Find(string name) => Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (value == enabledFlag) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                {
                    if (value) Engine.Enable(mb); else Engine.Disable(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time, Engine.frame));
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position ignores the localScale of every parent. For a child at local (1, 0,
            // 0) under a parent at the origin scaled by 2, this stub reports (1, 0, 0), while
            // Unity reports (2, 0, 0). The setter below applies the same inverse without scale.
            get { return parentT == null ? localPosition : parentT.rotation * localPosition + parentT.position; }
            set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward => rotation * Vector3.forward;
        public Transform root => parentT == null ? this : parentT.root;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position; Quaternion rot = rotation;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Engine.HierarchyChanged(gameObject, was);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Looks only at direct children, by exact name. Unity's Transform.Find also follows a
        /// '/'-separated path into grandchildren.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            if ((worldPosition - position).magnitude > 1e-5f) rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
        }
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;
    }

    public sealed class Coroutine
    {
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Unity's player loop: lifecycle messages, coroutines, invokes, destroys and scene loads. Not Unity API.</summary>
    internal static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public int resumeFrame;
            public float resumeTime;
            public Coroutine waitFor;
            public Coroutine handle = new Coroutine();
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Routine> coroutines = new List<Routine>();
        internal static List<(MonoBehaviour mb, string method, float time, int frame)> invokes = new List<(MonoBehaviour, string, float, int)>();
        internal static List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static List<Action> nextFrame = new List<Action>();
        internal static bool building;
        internal static int frame;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToArray())
                foreach (var g in Tree(r)) yield return g;
        }
        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            if (g.destroyed) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToArray())
                foreach (var d in Tree(c.gameObject)) yield return d;
        }
        static IEnumerable<MonoBehaviour> Behaviours(GameObject g) => g.components.OfType<MonoBehaviour>().ToArray();

        internal static MethodInfo FindMethod(Type t, string name, int args = -1)
        {
            if (methods.TryGetValue((t, name + args), out var m)) return m;
            for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (args < 0 || x.GetParameters().Length == args));
            return methods[(t, name + args)] = m;
        }

        /// <summary>Calls a message by name if the class has it; an exception is logged as Unity does.</summary>
        internal static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return null;
            if (args.Length == 1 && args[0] != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])) return null;
            try
            {
                var r = m.Invoke(mb, args);
                if (r is IEnumerator e) mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        /// <summary>Like Unity's serializer, a new component's serialized UnityEvent fields are never null.</summary>
        internal static void CreateSerializedEvents(Component c)
        {
            for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && f.GetValue(c) == null && IsEvent(f.FieldType))
                        f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }
        static bool IsEvent(Type t) =>
            t != null && (t == typeof(Events.UnityEvent) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>) || IsEvent(t.BaseType));

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabledFlag && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }
        internal static void Enable(MonoBehaviour mb) { mb.live = true; Send(mb, "OnEnable"); }
        internal static void Disable(MonoBehaviour mb) { mb.live = false; Send(mb, "OnDisable"); }

        internal static void ActivateTree(GameObject g)
        {
            if (!g.activeInHierarchy || g.destroyed) return;
            foreach (var mb in Behaviours(g)) if (!mb.destroyed && g.activeInHierarchy) Wake(mb);
            foreach (var c in g.transform.children.ToArray()) ActivateTree(c.gameObject);
        }
        internal static void DeactivateTree(GameObject g)
        {
            foreach (var c in g.transform.children.ToArray()) DeactivateTree(c.gameObject);
            foreach (var mb in Behaviours(g))
            {
                coroutines.RemoveAll(r => r.owner == mb);
                if (mb.live) Disable(mb);
            }
        }
        internal static void HierarchyChanged(GameObject g, bool wasActive)
        {
            if (building) return;
            if (!wasActive && g.activeInHierarchy) ActivateTree(g);
            else if (wasActive && !g.activeInHierarchy) DeactivateTree(g);
        }

        /// <summary>
        /// Sends OnDisable to live behaviours but never OnDestroy. Unity sends OnDestroy to each
        /// destroyed behaviour that had been awoken, so cleanup placed in OnDestroy does not run
        /// under this stub.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) DeactivateTree(g);
                foreach (var d in Tree(g).ToArray())
                {
                    foreach (var c in d.components) c.destroyed = true;
                    d.destroyed = true;
                }
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform); else roots.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.live) Disable(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
            coroutines.RemoveAll(r => r.owner.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return new Coroutine { done = true };
            }
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            coroutines.Add(r);
            Advance(r);
            return r.handle;
        }

        /// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
        static void Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); r.stack.Clear(); break; }
                if (!moved) { r.stack.Pop(); continue; }
                object y = top.Current;
                r.waitFor = null; r.resumeTime = 0; r.resumeFrame = frame + 1;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) r.resumeTime = Time.time + w.seconds;
                else if (y is Coroutine c) r.waitFor = c;
                return;
            }
            r.handle.done = true;
            coroutines.Remove(r);
        }

        /// <summary>Runs Start on live behaviours that have not started; returns the behaviours of active objects.</summary>
        internal static List<MonoBehaviour> StartPending()
        {
            var all = AllObjects().Where(g => g.activeInHierarchy).SelectMany(Behaviours).ToList();
            foreach (var mb in all.Where(m => m.live && !m.started).ToList())
                if (mb.live && !mb.started) { mb.started = true; Send(mb, "Start"); }
            return all;
        }

        internal static void Step(float dt)
        {
            frame++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            var all = StartPending();
            foreach (var mb in all) if (mb.live && mb.started) Send(mb, "Update");
            foreach (var a in nextFrame.ToList()) { nextFrame.Remove(a); a(); }
            foreach (var r in coroutines.ToList())
            {
                if (!coroutines.Contains(r) || frame < r.resumeFrame || Time.time < r.resumeTime) continue;
                if (r.waitFor != null && !r.waitFor.done) continue;
                Advance(r);
            }
            foreach (var inv in invokes.Where(i => frame > i.frame && Time.time >= i.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.mb.destroyed) Send(inv.mb, inv.method);
            }
            foreach (var mb in all) if (mb.live && mb.started) Send(mb, "LateUpdate");
            foreach (var d in destroyQueue.Where(d => d.time <= Time.time).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
            global::PhotonView.SerializeAll();
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var srcGo = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            bool b = building;
            building = true;
            var clone = CloneTree(srcGo, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map);
                    if (c is Behaviour bh) ((Behaviour)pair.Value).enabledFlag = bh.enabledFlag;
                }
            clone.name = srcGo.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            if (position.HasValue) { clone.transform.position = position.Value; clone.transform.rotation = rotation.Value; }
            building = b;
            if (!building) ActivateTree(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeFlag = src.activeFlag };
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// Copies every instance field that is not readonly, private and unserialized ones
        /// included, so a clone keeps its original's runtime state. Unity's Instantiate copies only
        /// serialized fields and leaves the rest at their initial values. References that CopyValue
        /// does not copy (past depth 4, or not an array, a generic list or a type marked
        /// Serializable) end up shared by original and clone.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType || depth > 4) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }
}
