// Stand-in for UnityEngine.SceneManagement: scenes are builders that the start registers by name, in build
// order (Host.RegisterScene). A load takes effect at the end of the frame in which it is asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static Scene active = new Scene { name = "", buildIndex = -1 };
        internal static int? pending;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName)
        {
            int i = scenes.FindIndex(s => s.name == sceneName);
            if (i < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            else pending = i;
        }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded.");
            else pending = sceneBuildIndex;
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
        internal static void LoadPending()
        {
            if (pending == null) return;
            int i = pending.Value;
            pending = null;
            foreach (var root in Engine.roots.Where(r => !r.dontDestroy).ToList()) Engine.DestroyNow(root);
            Engine.destroyQueue.RemoveAll(d => d.obj.destroyed);
            active = new Scene { name = scenes[i].name, buildIndex = i };
            Host.Print("Scene " + active.name + " loaded");
            Engine.building = true;
            try { scenes[i].build(); }
            finally { Engine.building = false; }
            foreach (var root in Engine.roots.ToList()) Engine.ActivateTree(root);
        }
    }
}
