// Stand-in for UnityEngine.Input: keys and mouse set by the host, each for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_keyUp = new HashSet<KeyCode>();
        private static readonly HashSet<int> s_mouseDown = new HashSet<int>();
        private static readonly HashSet<int> s_mouseUp = new HashSet<int>();
        private static readonly HashSet<int> s_mouseHeld = new HashSet<int>();
        // Inputs given by the host before a frame become visible during that frame.
        private static readonly List<System.Action> s_pending = new List<System.Action>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyUp(KeyCode key) { return s_keyUp.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return s_mouseDown.Contains(button); }
        public static bool GetMouseButtonUp(int button) { return s_mouseUp.Contains(button); }
        public static bool GetMouseButton(int button) { return s_mouseHeld.Contains(button); }

        public static void SimulateKeyUp(KeyCode key)
        {
            s_pending.Add(() => s_keyUp.Add(key));
        }

        public static void SimulateMouseButtonDown(int button, Vector3 screenPosition)
        {
            s_pending.Add(() => { s_mouseDown.Add(button); s_mouseHeld.Add(button); mousePosition = screenPosition; });
        }

        public static void SimulateMouseButtonUp(int button, Vector3 screenPosition)
        {
            s_pending.Add(() => { s_mouseUp.Add(button); mousePosition = screenPosition; });
        }

        // The pointer moves (a held button stays held, as in a drag).
        public static void SimulateMouseMove(Vector3 screenPosition)
        {
            s_pending.Add(() => mousePosition = screenPosition);
        }

        // Called by the frame loop at the start of a frame: the inputs given since the last frame apply now.
        internal static void BeginFrame()
        {
            foreach (System.Action a in s_pending)
            {
                a();
            }
            s_pending.Clear();
        }

        // Called by the frame loop at the end of a frame: one-frame inputs are over; a button is held until it goes up.
        internal static void EndFrame()
        {
            s_keyUp.Clear();
            s_mouseDown.Clear();
            s_mouseHeld.ExceptWith(s_mouseUp);
            s_mouseUp.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            s_mouseHeld.Clear();
            s_pending.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
