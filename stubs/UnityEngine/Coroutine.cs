// Stand-in for Unity's yield instructions: Coroutine, WaitForSeconds and AsyncOperation.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;       // what the routine yielded last
        internal double until;       // time a WaitForSeconds ends
        internal int yieldFrame;    // frame of the last yield
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Returned by SceneManager.LoadSceneAsync; done once the scene has loaded.
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
