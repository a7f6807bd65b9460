// Stand-in for the Unity engine: input, fed by the host (a pressed key or mouse button is down for one frame, then up
// the next; one finger on the touch screen, where the host puts it).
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

        static bool mouseQueued, mouseDown, mouseUp;

        /// <summary>Presses the (left) mouse button: down in the next frame, released in the one after, as a tap.</summary>
        internal static void PressMouseButton()
        {
            mouseQueued = true;
        }

        internal static void NextFrame()
        {
            mouseUp = mouseDown;
            mouseDown = mouseQueued;
            mouseQueued = false;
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

        static Touch? touch;

        /// <summary>The finger of the next frames: down or moved to the position, lifted there, or gone (null).</summary>
        internal static void SetTouch(Touch? value)
        {
            touch = value;
        }

        /// <summary>True in the frame the (left, 0) mouse button is released.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        /// <summary>The finger's position, as the engine gives it on a touch screen.</summary>
        public static Vector3 mousePosition
        {
            get { return touch.HasValue ? (Vector3)touch.Value.position : Vector3.zero; }
        }

        public static int touchCount
        {
            get { return touch.HasValue ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || !touch.HasValue)
            {
                throw new System.ArgumentException("Index out of bounds.");
            }
            return touch.Value;
        }
    }
}
