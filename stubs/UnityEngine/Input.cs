// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase: one finger set by the host; the mouse mirrors it.
using System;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool down;
        static Touch touch;
        static Vector3 mouse;

        public static int touchCount => down ? 1 : 0;
        public static Touch GetTouch(int index) => down && index == 0 ? touch : throw new ArgumentException("Index out of bounds.");
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is backed by state in this stub, so buttons 1 and 2 always read false,
        /// unlike Unity, which reports the real right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down && touch.phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && down && Lifted;
        public static bool GetMouseButton(int button) => button == 0 && down && !Lifted;
        static bool Lifted => touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;

        internal static void Set(Vector2 position, TouchPhase phase)
        {
            touch.position = position;
            touch.phase = phase;
            mouse = position;
            down = true;
        }

        internal static void Clear() { down = false; }

        // Began/Moved become Stationary after a frame; an Ended touch is gone.
        internal static void EndFrame()
        {
            if (!down) return;
            if (Lifted) down = false;
            touch.phase = TouchPhase.Stationary;
        }

        internal static void Reset()
        {
            down = false;
            mouse = Vector3.zero;
        }
    }
}
