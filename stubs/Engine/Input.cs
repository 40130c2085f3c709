// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the input the host sets through EngineHost.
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
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Host state, and the state as of the current frame (edges are the change between frames).
        internal static Vector3 hostMouse;
        internal static bool hostMouseHeld;
        internal static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return hostMouse; } }

        public static Touch[] touches { get { return new Touch[0]; } }

        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        // Called at the start of each frame: what the host set since the last frame becomes this frame's input.
        internal static void BeginFrame()
        {
            mouseDown = hostMouseHeld && !mouseHeld;
            mouseUp = !hostMouseHeld && mouseHeld;
            mouseHeld = hostMouseHeld;
            keysDown.Clear();
            keysUp.Clear();
            foreach (KeyCode key in hostKeys) if (!keys.Contains(key)) keysDown.Add(key);
            foreach (KeyCode key in keys) if (!hostKeys.Contains(key)) keysUp.Add(key);
            keys.Clear();
            keys.UnionWith(hostKeys);
        }

        internal static void Clear()
        {
            hostMouse = Vector3.zero;
            hostMouseHeld = mouseHeld = mouseDown = mouseUp = false;
            hostKeys.Clear();
            keys.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }
    }
}
