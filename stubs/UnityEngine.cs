// Stand-in for Unity's engine services and plain components (UnityEngine: Time, Debug, Application, Resources,
// PlayerPrefs, Input, Camera, Screen, renderers, audio, animation, 2D physics bodies and colliders,
// ScriptableObject, Canvas, inspector attributes). Nothing is rendered, heard or simulated: each component
// keeps the state the game sets and reads, and records what it was asked to play.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity smooths this value over recent frames; this stub returns the raw deltaTime.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float smoothDeltaTime => deltaTime;
        public static float timeScale { get; set; } = 1f;
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
        public static void LogError(object message) { Host.errors.Add(message?.ToString()); Host.Print("Error: " + message); }
        public static void LogException(Exception ex) => LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
    }

    public static class Application
    {
        /// <summary>Records the address and prints it; nothing is opened.</summary>
        public static void OpenURL(string url) { Host.openedUrls.Add(url); Host.Print("OpenURL " + url); }
        /// <summary>Ends the start's command loop.</summary>
        public static void Quit() { Host.quit = true; Host.Print("Application.Quit"); }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path, Type systemTypeInstance) =>
            assets.TryGetValue(path, out var a) && systemTypeInstance.IsInstanceOfType(a) ? a : null;
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> values = new Dictionary<string, object>();
        internal static string file;

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>
        /// Each set writes the whole file at once through Save, whereas Unity keeps changes in
        /// memory until Save is called or the application quits; with no file set, the values live
        /// only in memory.
        /// </summary>
        static void Set(string key, object value) { values[key] = value; Save(); }

        /// <summary>Writes every key to the start's file, one "type key value" line each, when it names one.</summary>
        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t" +
                Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\n", " ")));
        }

        internal static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length < 3) continue;
                values[p[1]] = p[0] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                    : p[0] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
            }
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, Mouse0, Mouse1
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        internal static HashSet<string> buttonsDown = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool[] mouse = new bool[3];

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButton(int button) => mouse[button];
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Unity's GetAxis applies the axis's smoothing and GetAxisRaw does not; here both return
        /// the same stored value, or 0 for an axis never set.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);

        internal static void EndFrame() { down.Clear(); buttonsDown.Clear(); }
        internal static void Clear() { held.Clear(); down.Clear(); buttonsDown.Clear(); axes.Clear(); mouse = new bool[3]; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1280 by 720 here, where Unity reports the real window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>Perspective projection: screen x, y in pixels, z the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfH = p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float halfW = halfH * Screen.width / Screen.height;
            var local = new Vector3((p.x / Screen.width * 2f - 1f) * halfW, (p.y / Screen.height * 2f - 1f) * halfH, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(string name) { this.name = name; }
        public Material(Material source) { name = source.name; foreach (var p in source.offsets) offsets[p.Key] = p.Value; }
        public void SetTextureOffset(string propertyName, Vector2 value) => offsets[propertyName] = value;
        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out var v) ? v : Vector2.zero;
    }

    public class Renderer : Component
    {
        Material shared, instance;
        public bool enabled = true;
        public Material sharedMaterial { get { return instance ?? shared; } set { shared = value; instance = null; } }
        /// <summary>Like Unity, the first read makes a copy of the shared material for this renderer.</summary>
        public Material material
        {
            get { if (instance == null) instance = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material(); return instance; }
            set { shared = value; instance = null; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
        public float GetBlendShapeWeight(int index) => weights.TryGetValue(index, out var v) ? v : 0f;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public int sortingOrder;
        public Sprite sprite;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string currentState = "Idle";
        /// <summary>
        /// This only records the value: the state changes only through Play, while Unity's Animator
        /// would move between states by its controller's transitions.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void Play(string stateName) => currentState = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = currentState };
    }

    public class Animation : Behaviour
    {
        public int timesPlayed;
        /// <summary>
        /// This stays true once Play has run, unlike Unity, where isPlaying turns false when the
        /// clip ends; Play here also returns true every time.
        /// </summary>
        public bool isPlaying => timesPlayed > 0;
        public bool Play() { timesPlayed++; return true; }
    }

    public class AudioClip : Object
    {
        public AudioClip() { }
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        /// <summary>
        /// Play sets this and only Stop clears it, whereas Unity clears it when the clip finishes;
        /// PlayOneShot leaves it unchanged here.
        /// </summary>
        public bool isPlaying { get; private set; }
        /// <summary>What this source was asked to play: clip name and volume.</summary>
        public readonly List<(string clip, float volume)> played = new List<(string, float)>();
        public void Play() { isPlaying = true; played.Add((clip?.name, volume)); }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add((clip?.name, volume * volumeScale));
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool fixedAngle;
    }

    public class Collider : Component { public bool isTrigger; public bool enabled = true; }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class Collider2D : Behaviour { public bool isTrigger; }
    public class BoxCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }
    public class CircleCollider2D : Collider2D { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class Canvas : Behaviour { }

    // Inspector attributes: editor-only, no behaviour.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute { }
    /// <summary>AddComponent adds the named components first when the object lacks them, as Unity does.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
}
