// Part of the Unity engine stand-in: Input; there is no touch or mouse, keys come from the host (EngineHost.PressKey).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323
    }

    public static class Input
    {
        static HashSet<KeyCode> sPending = new HashSet<KeyCode>();
        static HashSet<KeyCode> sDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> sUp = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return sDown.Contains(key);
        }

        /// <summary>
        /// Unlike Unity, where GetKey stays true for every frame a key is held, this stub answers
        /// like GetKeyDown: true only in the one frame after a press.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return sDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return sUp.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        internal static void Press(KeyCode key)
        {
            sPending.Add(key);
        }

        // A pressed key is down for one frame and up the next.
        internal static void BeginFrame()
        {
            sUp = sDown;
            sDown = sPending;
            sPending = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            sPending.Clear();
            sDown.Clear();
            sUp.Clear();
        }
    }
}
