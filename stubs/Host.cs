// The host's side of the Unity stand-in (not Unity API): what the player does around the scripts. It steps
// frames, registers scenes and resources, keeps PlayerPrefs in a file, feeds input, delivers trigger contacts
// and mouse events, records what was printed, and resets every stand-in between tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        /// <summary>Where printed lines go besides Log; null prints nothing.</summary>
        public static TextWriter Out = Console.Out;
        public static readonly List<string> Log = new List<string>();
        internal static readonly List<string> errors = new List<string>();
        internal static readonly List<string> openedUrls = new List<string>();
        internal static bool quit;

        public static IReadOnlyList<string> Errors => errors;
        public static IReadOnlyList<string> OpenedUrls => openedUrls;
        public static bool QuitRequested => quit;

        public static void Print(string line)
        {
            Log.Add(line);
            Out?.WriteLine(line);
        }

        /// <summary>Clears every object, time, input, PlayerPrefs (in memory again), scenes, resources and the other stand-ins.</summary>
        public static void Reset()
        {
            foreach (var g in Engine.AllObjects().ToList()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            Engine.roots.Clear(); Engine.coroutines.Clear(); Engine.invokes.Clear(); Engine.destroyQueue.Clear(); Engine.nextFrame.Clear();
            Engine.frame = 0; Engine.building = false;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.values.Clear(); PlayerPrefs.file = null;
            Resources.assets.Clear();
            SceneManager.scenes.Clear(); SceneManager.pending = null; SceneManager.active = new Scene { name = "", buildIndex = -1 };
            Log.Clear(); errors.Clear(); openedUrls.Clear(); quit = false;
            ConsoliAds.Reset();
            SIS.IAPManager.Reset();
            PhotonNetwork.Reset();
        }

        public static void RegisterScene(string name, Action build) => SceneManager.scenes.Add((name, build));
        public static void RegisterResource(string path, Object asset) => Resources.assets[path] = asset;
        /// <summary>Loads PlayerPrefs from the file and keeps every change in it.</summary>
        public static void UsePrefsFile(string path) => PlayerPrefs.Load(path);

        /// <summary>Loads a scene at once, between frames (the start's first scene).</summary>
        public static void LoadSceneNow(string name)
        {
            SceneManager.LoadScene(name);
            SceneManager.LoadPending();
        }

        public static void Step(float dt = FrameTime) => Engine.Step(dt);
        /// <summary>Steps frames of FrameTime for the given seconds, stopping early once the game quits.</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < n && !quit; i++) Engine.Step(FrameTime);
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && Input.held.Add(key)) Input.down.Add(key);
            if (!pressed) Input.held.Remove(key);
        }
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void PressButton(string name) => Input.buttonsDown.Add(name);
        public static void SetMouse(bool buttonDown, Vector3 position) { Input.mouse[0] = buttonDown; Input.mousePosition = position; }

        /// <summary>A trigger contact: OnTriggerEnter / OnTriggerEnter2D on each object's scripts with the other's collider.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            StartPending();
            Contact(a, b);
            Contact(b, a);
        }
        static void Contact(GameObject self, GameObject other)
        {
            if (!self.activeInHierarchy) return;
            var c3 = other.GetComponent<Collider>();
            var c2 = other.GetComponent<Collider2D>();
            foreach (var mb in self.components.OfType<MonoBehaviour>().ToList())
            {
                if (c3 != null) Engine.Send(mb, "OnTriggerEnter", c3);
                if (c2 != null) Engine.Send(mb, "OnTriggerEnter2D", c2);
            }
        }

        /// <summary>Sends OnMouseDown, OnMouseDrag or OnMouseUp to the object's scripts.</summary>
        public static void SendMouse(GameObject obj, string message)
        {
            if (!obj.activeInHierarchy) return;
            StartPending();
            foreach (var mb in obj.components.OfType<MonoBehaviour>().ToList()) Engine.Send(mb, message);
        }

        /// <summary>Unity runs Start before any trigger or mouse event of a frame, so events before the first frame wait for it too.</summary>
        static void StartPending() => Engine.StartPending();

        /// <summary>The object of that name: an active one first, else an inactive one.</summary>
        public static GameObject Find(string name) =>
            GameObject.Find(name) ?? Engine.AllObjects().FirstOrDefault(g => g.name == name);
        public static IEnumerable<GameObject> Roots => Engine.roots.ToList();
        public static IEnumerable<GameObject> AllObjects => Engine.AllObjects().ToList();
        internal static void NextFrame(Action action) => Engine.nextFrame.Add(action);
    }
}
