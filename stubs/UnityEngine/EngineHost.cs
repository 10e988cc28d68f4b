// Stand-in for the engine's own side, as a host or a test drives it: resetting the world, registering scene
// builders, running frames, quitting, setting serialized fields by name and filling unset references with
// placeholders.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static bool QuitRequested { get; internal set; }

        public static string LastOpenedUrl { get; internal set; }

        public static void Reset()
        {
            Engine.Clear();
            SceneManager.Reset();
            Input.Reset();
            Time.Reset();
            PlayerPrefs.Forget();
            Resources.Forget();
            AudioListener.volume = 1f;
            QuitRequested = false;
            LastOpenedUrl = null;
        }

        public static void RegisterScene(string name, Action build) => SceneManager.builders[name] = build;

        public static void Frame(float deltaTime = 0.02f) => Engine.Frame(deltaTime);

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        // The end of the program, as the engine ends it (once): OnApplicationQuit to each live script, then every
        // object destroyed (OnDisable, OnDestroy). Application.Quit asks for it at the end of the frame.
        public static void Quit()
        {
            if (Engine.quit) return;
            QuitRequested = Engine.quit = true;
            Engine.Quit();
        }

        public static void SetField(object target, string fieldName, object value) => Cloning.SetField(target, fieldName, value);

        public static T Get<T>(object target, string fieldName) => (T)Cloning.GetField(target, fieldName);

        public static void FillPlaceholders(GameObject root) => Cloning.FillPlaceholders(root);
    }
}
