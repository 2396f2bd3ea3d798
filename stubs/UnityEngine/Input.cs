// Stands in for the Unity engine part: Input (keys and mouse as fed by the host each frame).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27, S = 115 }

    /// <summary>Key and mouse state; "down"/"up" hold for the frame after the host reported the change.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>The host feeds taps to NGUI objects, not mouse buttons: no button is ever held.</summary>
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        /// <summary>No axis moves (no mouse or joystick is fed).</summary>
        public static float GetAxis(string axisName) { return 0f; }
        /// <summary>No mouse is fed: the pointer stays at the screen's corner.</summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        internal static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        internal static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
    }
}
