// Stand-in for Unity 4's UnityEngine.Input: touch 0, mouse position and key presses set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static bool touching;
        static Touch touch;
        static bool nextTouching;
        static Touch nextTouch;
        static Vector3 mouse;
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();

        /// <summary>
        /// Only one touch is modelled, so this is 0 or 1, unlike Unity, which counts every finger
        /// on the screen.
        /// </summary>
        public static int touchCount
        {
            get { return touching ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0)
            {
                throw new System.ArgumentException("Index out of bounds.");
            }
            return touch;
        }

        /// <summary>
        /// In this stub only touch 0 moves this value.
        /// </summary>
        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        internal static void SetTouch(Vector2 position, TouchPhase phase)
        {
            nextTouching = true;
            nextTouch = new Touch(0, position, phase);
        }

        internal static void ClearTouch()
        {
            touching = nextTouching = false;
        }

        internal static void PressKey(KeyCode key)
        {
            nextKeys.Add(key);
        }

        internal static void NextFrame()
        {
            touching = nextTouching;
            touch = nextTouch;
            if (touching)
            {
                mouse = new Vector3(touch.position.x, touch.position.y, 0f);
            }
            keysDown = nextKeys;
            nextKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            touching = nextTouching = false;
            mouse = Vector3.zero;
            keysDown.Clear();
            nextKeys.Clear();
        }
    }
}
