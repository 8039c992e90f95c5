// Stand-in for UnityEngine's Input, KeyCode, Touch and TouchPhase (Unity engine is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        C = 99,
        D = 100,
        I = 105,
        O = 111,
        P = 112,
        S = 115,
        T = 116,
        W = 119,
        X = 120,
        Z = 122,
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // The device: nothing is pressed and there are no touches until the host sets them through
    // SetKey, SetTouches and SetAcceleration.
    public static class Input
    {
        // A change is seen as Down/Up in one frame only: the first frame that asks for it,
        // which must be the frame it was set in or the next one.
        private class Button
        {
            public bool held;
            public int setFrame = int.MinValue;
            public int seenFrame = int.MinValue;

            public void Set(bool pressed)
            {
                if (pressed == held)
                {
                    return;
                }
                held = pressed;
                setFrame = Time.frameCount;
                seenFrame = int.MinValue;
            }

            public bool Changed(bool toPressed)
            {
                if (held != toPressed)
                {
                    return false;
                }
                int now = Time.frameCount;
                if (seenFrame == int.MinValue && now <= setFrame + 1)
                {
                    seenFrame = now;
                }
                return seenFrame == now;
            }
        }

        private static readonly Dictionary<KeyCode, Button> _keys = new Dictionary<KeyCode, Button>();
        private static readonly Dictionary<int, Button> _mouse = new Dictionary<int, Button>();
        private static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; }
        public static int touchCount => _touches.Length;
        public static Touch[] touches => (Touch[])_touches.Clone();

        public static Touch GetTouch(int index) => _touches[index];

        public static bool GetKey(KeyCode key) => Key(key).held;
        public static bool GetKeyDown(KeyCode key) => Key(key).Changed(true);

        public static bool GetMouseButton(int button) => Mouse(button).held;
        public static bool GetMouseButtonDown(int button) => Mouse(button).Changed(true);
        public static bool GetMouseButtonUp(int button) => Mouse(button).Changed(false);

        // Host side.
        public static void SetKey(KeyCode key, bool pressed) => Key(key).Set(pressed);
        public static void SetAcceleration(Vector3 value) => acceleration = value;

        public static void SetTouches(params Touch[] current)
        {
            _touches = current == null ? new Touch[0] : (Touch[])current.Clone();
        }

        // Host side: releases everything (no keys, buttons or touches; zero mouse and acceleration).
        public static void ResetState()
        {
            _keys.Clear();
            _mouse.Clear();
            _touches = new Touch[0];
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }

        private static Button Key(KeyCode key)
        {
            if (!_keys.TryGetValue(key, out Button b))
            {
                b = new Button();
                _keys[key] = b;
            }
            return b;
        }

        private static Button Mouse(int button)
        {
            if (!_mouse.TryGetValue(button, out Button b))
            {
                b = new Button();
                _mouse[button] = b;
            }
            return b;
        }
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }
}
