// Stand-in for Unity's UnityEngine.Time: each frame advances 1/60 s times timeScale (unscaled time 1/60 s).
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time => (float)now;
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime => (float)unscaledNow;
        // the clocks are kept in double so that timers due at the same moment agree with them
        internal static double now, unscaledNow;
        public static float realtimeSinceStartup => unscaledTime;
        internal static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = Engine.FrameTime;
            unscaledNow += unscaledDeltaTime;
            deltaTime = Engine.FrameTime * timeScale;
            now += deltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = 0;
            now = unscaledNow = 0;
            frameCount = 0;
        }
    }
}
