// Stand-in for Unity's Input: the one pointer (mouse button 0 / first touch) and key presses that
// StandInHost sets; edges (down, up) hold for the one frame in which they happen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        P = 112
    }

    public struct Touch
    {
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
        private static bool held, down, up, nextHeld, pressQueued, releaseQueued;
        private static Vector2 nextPosition, delta;

        public static Vector3 mousePosition { get; private set; }

        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 are always false here, unlike Unity, which
        /// reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static int touchCount
        {
            get { return held || up ? 1 : 0; }
        }

        /// <summary>
        /// The index is ignored and only deltaPosition is filled, while Unity's Touch also carries
        /// position, phase and fingerId.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return new Touch { deltaPosition = delta };
        }

        internal static void SetPointer(bool isDown, Vector2 position)
        {
            nextPosition = position;
            if (isDown && !nextHeld)
                pressQueued = true;
            if (!isDown && nextHeld)
                releaseQueued = true;
            nextHeld = isDown;
        }

        internal static void PressKey(KeyCode key)
        {
            nextKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            down = pressQueued;
            up = releaseQueued;
            held = nextHeld || down;
            delta = down ? Vector2.zero : nextPosition - (Vector2)mousePosition;
            mousePosition = nextPosition;
            pressQueued = releaseQueued = false;
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        internal static void Reset()
        {
            held = down = up = nextHeld = pressQueued = releaseQueued = false;
            mousePosition = nextPosition = delta = Vector2.zero;
            keys.Clear();
            nextKeys.Clear();
            multiTouchEnabled = true;
        }
    }
}
