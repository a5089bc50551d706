// Stand-in for Unity's engine: scenes built by host code registered under a build index and a name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int buildIndex, frames;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static int pendingLoad = -1;
        static AsyncOperation pendingAsync;
        static Scene active = new Scene { buildIndex = -1 };

        // Host side (build settings): build() creates the scene's objects.
        public static void AddToBuild(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static Scene GetActiveScene() => active;

        // The load happens at the start of the next frame.
        public static void LoadScene(int buildIndex) => pendingLoad = buildIndex;
        public static void LoadScene(string name) => pendingLoad = IndexOf(name);

        // progress rises to 0.9 over four frames, then the scene loads and isDone is set.
        public static AsyncOperation LoadSceneAsync(string name) =>
            pendingAsync = new AsyncOperation { buildIndex = IndexOf(name) };

        static int IndexOf(string name)
        {
            foreach (var s in scenes) if (s.Value.name == name) return s.Key;
            Debug.LogError("Scene '" + name + "' is not in the build");
            return -1;
        }

        internal static void Tick()
        {
            if (pendingAsync != null)
            {
                var op = pendingAsync;
                if (op.frames < 4) { op.frames++; op.progress = (float)(0.225 * op.frames); }
                else
                {
                    pendingAsync = null;
                    Load(op.buildIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pendingLoad != -1)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                Load(index);
            }
        }

        // Destroys every root object not kept by DontDestroyOnLoad, then builds the new scene;
        // Awake/OnEnable of what it created run after the build.
        static void Load(int index)
        {
            if (!scenes.TryGetValue(index, out var scene)) { Debug.LogError("No scene with build index " + index); return; }
            foreach (var g in Engine.objects.ToArray())
                if (g && g.transform.parentValue is null && !g.keepOnLoad) Engine.DestroyNow(g);
            active = new Scene { name = scene.name, buildIndex = index };
            Engine.holdAwake = true;
            try { scene.build(); }
            finally { Engine.holdAwake = false; }
            Engine.RefreshAll();
        }

        internal static void Reset()
        {
            scenes.Clear();
            pendingLoad = -1;
            pendingAsync = null;
            active = new Scene { buildIndex = -1 };
        }
    }
}
