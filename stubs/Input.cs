/*
 * Stand-in for the Unity engine's input: the host hands in the keys held each frame, and the
 * scripts read them back as held, pressed this frame or let go this frame.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { A, B, D, E, F, Q, S, W, Alpha1, Alpha2, Alpha3, LeftShift, Escape, Mouse0, Mouse1 }

    public static class Input
    {
        private static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        /// <summary>Called by the host once a frame, before the frame runs.</summary>
        public static void SetKeys(IEnumerable<KeyCode> keys)
        {
            before = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }
}
