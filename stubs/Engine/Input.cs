// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the input the host sets through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        Alpha1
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
