// Stand-in for Unity's UnityEngine.SceneManagement: LoadScene(Async) at the end of the frame, GetActiveScene, sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestScene(sceneName, op);
            return op;
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        internal static void RaiseSceneLoaded(string name)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                // Every handler gets LoadSceneMode.Single here, while Unity passes the mode the
                // scene was actually loaded with.
                try { handler(new Scene { name = name }, LoadSceneMode.Single); }
                catch (System.Exception e) { Engine.LogException(e); }
            }
        }
        internal static void Reset() { sceneLoaded = null; }
    }
}
