// Stand-in for Unity: the legacy Input class (mouse, keys, axes) with state the host sets, and KeyCode. Not Unity's code; a plain replacement so the game runs here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        E = 101,
        Q = 113,
        T = 116,
        U = 117
    }

    // Down/Up edges last from the host's change until the end of the next frame; the scroll is a per-frame delta; no axis is moved.
    public static class Input
    {
        static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButtonUp(int button) => buttonsUp[button];

        public static void SetMouseButton(int button, bool pressed)
        {
            if (buttons[button] == pressed)
                return;
            buttons[button] = pressed;
            (pressed ? buttonsDown : buttonsUp)[button] = true;
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && keys.Add(key))
                keysDown.Add(key);
            else if (!pressed)
                keys.Remove(key);
        }

        public static float GetAxis(string axisName) => 0f;

        internal static void EndFrame()
        {
            System.Array.Clear(buttonsDown);
            System.Array.Clear(buttonsUp);
            keysDown.Clear();
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Reset()
        {
            EndFrame();
            System.Array.Clear(buttons);
            keys.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
