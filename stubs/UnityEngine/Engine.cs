// Stand-in for the Unity player itself: the host API (scenes, prefabs, frames, input, pause/quit, Java classes).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        public const float FrameTime = 1f / 60f;

        // Exceptions caught while running game code (messages, coroutines, invokes, builders).
        public static int ErrorCount;
        public static string LastError;

        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>();
        static readonly List<(double time, Action action)> scheduled = new List<(double, Action)>();
        internal static string activeScene = "";
        static string pendingScene;
        static AsyncOperation pendingLoad;

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;
        public static void RegisterJava(string javaClassName, Type type) => javaClasses[javaClassName] = type;

        // The template built by the registered builder (once; cached). Templates get no messages.
        public static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject go) && go) return go;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            buildingPrefab++;
            try { go = build(); }
            catch (Exception e) { LogException(e); go = null; }
            finally { buildingPrefab--; }
            prefabs[path] = go;
            return go;
        }

        public static IReadOnlyList<GameObject> Roots => roots.FindAll(g => !g.pendingDestroy);

        public static void Boot(string sceneName) => LoadScene(sceneName);

        // Clears the world, timers, time, input and errors; PlayerPrefs move to prefsFolder. Registrations stay.
        public static void Reset(string prefsFolder)
        {
            roots.Clear();
            prefabs.Clear();
            destroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            scheduled.Clear();
            buildingScene = buildingPrefab = 0;
            activeScene = "";
            pendingScene = null;
            pendingLoad = null;
            ErrorCount = 0;
            LastError = null;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            PlayerPrefs.Open(prefsFolder);
        }

        public static void Schedule(float seconds, Action action) => scheduled.Add((Time.unscaledNow + seconds, action));

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step();
        }

        // One frame: Start, Update, coroutines, Invokes, LateUpdate, destroys, scene load.
        public static void Step()
        {
            Time.Advance();
            foreach ((double time, Action action) s in scheduled.FindAll(s => s.time <= Time.unscaledNow))
            {
                scheduled.Remove(s);
                try { s.action(); }
                catch (Exception e) { LogException(e); }
            }
            List<Component> live = new List<Component>();
            foreach (GameObject root in roots.ToArray()) CollectRunning(root, live);
            foreach (Component c in live)
                if (!c.started && Enabled(c))
                {
                    c.started = true;
                    SendTo(c, "Start", null);
                }
            foreach (Component c in live) if (c.started && Enabled(c)) SendTo(c, "Update", null);
            RunCoroutines();
            RunInvokes();
            foreach (Component c in live) if (c.started && Enabled(c)) SendTo(c, "LateUpdate", null);
            ProcessDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation op = pendingLoad;
                pendingScene = null;
                pendingLoad = null;
                LoadScene(name);
                // The async operation is done at the end of the very frame that asked for it, once
                // the scene is built, so a coroutine yielding it resumes on the next Step. Unity's
                // LoadSceneAsync spreads the loading over later frames.
                if (op != null) op.isDone = true;
            }
            Input.EndFrame();
        }

        internal static void RequestScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            pendingLoad = op;
        }

        // Destroys every root but DontDestroyOnLoad ones, runs the builder, then Awake/OnEnable, then sceneLoaded.
        static void LoadScene(string name)
        {
            if (!sceneBuilders.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been registered.");
                return;
            }
            foreach (GameObject go in roots.ToArray()) if (!go.dontDestroy) DestroyNow(go);
            activeScene = name;
            buildingScene++;
            try { build(); }
            catch (Exception e) { LogException(e); }
            finally { buildingScene--; }
            foreach (GameObject go in roots.ToArray()) if (go.m_Active && !go.destroyed) Activate(go);
            SceneManager.RaiseSceneLoaded(name);
        }

        // Touch 0 (the mouse mirrors it); Began/Ended last one frame.
        public static void SetTouch(Vector2 screenPos, TouchPhase phase) => Input.Set(screenPos, phase);
        public static void ClearTouch() => Input.Clear();

        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void Quit() => Broadcast("OnApplicationQuit", null);

        static void Broadcast(string message, object value)
        {
            List<Component> live = new List<Component>();
            foreach (GameObject root in roots.ToArray()) CollectRunning(root, live);
            foreach (Component c in live) if (Enabled(c)) SendTo(c, message, value);
        }
    }
}
