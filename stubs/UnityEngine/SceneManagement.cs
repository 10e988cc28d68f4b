// Stand-in for the engine's scene management: scenes are built by builders that a host registers
// (EngineHost.RegisterScene); loading one destroys the old scene's objects but those kept with DontDestroyOnLoad.
// The events that scenes and UI controls call back with (UnityAction, UnityEvent) are here too.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent<T0>
    {
        event UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;

        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(string name, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();
        static Scene active = new Scene("");

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // Called from a script during a frame, the load happens at the end of that frame (as in the engine);
        // called from outside the frame loop (a host, a test), it happens at once.
        public static void LoadScene(string sceneName)
        {
            Check(sceneName);
            if (Engine.inFrame) pendingLoads.Add((sceneName, null));
            else Load(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Check(sceneName);
            var op = new AsyncOperation();
            pendingLoads.Add((sceneName, op));
            return op;
        }

        static void Check(string sceneName)
        {
            if (sceneName == null || !builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered (EngineHost.RegisterScene).");
        }

        internal static void RunPendingLoads()
        {
            while (pendingLoads.Count > 0)
            {
                var (sceneName, op) = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                Load(sceneName);
                if (op != null) op.isDone = true;
            }
        }

        static void Load(string sceneName)
        {
            Engine.UnloadScene();
            active = new Scene(sceneName);
            Time.levelLoadTime = Time.now;
            Engine.Suspend();
            try { builders[sceneName](); }
            finally { Engine.Resume(); }
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            builders.Clear();
            pendingLoads.Clear();
            active = new Scene("");
            sceneLoaded = null;
        }
    }
}
