// Stand-in for the Unity engine: input, fed by the host (a pressed key is down for one frame, then up the next).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly List<KeyCode> queued = new List<KeyCode>();
        static readonly List<KeyCode> down = new List<KeyCode>();
        static readonly List<KeyCode> up = new List<KeyCode>();

        /// <summary>Presses a key: down (and held) in the next frame, released in the one after.</summary>
        internal static void Press(KeyCode key)
        {
            queued.Add(key);
        }

        internal static void NextFrame()
        {
            up.Clear();
            up.AddRange(down);
            down.Clear();
            down.AddRange(queued);
            queued.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        /// <summary>No pointer: no mouse button changes.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        /// <summary>No touch screen: no touches.</summary>
        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch GetTouch(int index)
        {
            throw new System.ArgumentException("Index out of bounds.");
        }
    }
}
