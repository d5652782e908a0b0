// Stand-in for the game engine's Input (UnityEngine): a mouse with button 0 and no touches. The start
// and the tests move and press it with SetMouse; each frame reads it once.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId;
    }

    public static class Input
    {
        private static bool _nextPressed;
        private static Vector3 _nextPosition;
        private static bool _pressed;
        private static bool _wasPressed;

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => 0;
        public static Vector3 mousePosition { get; private set; }

        public static Touch GetTouch(int index) => throw new System.ArgumentException("No touch " + index);

        public static bool GetMouseButtonDown(int button) => button == 0 && _pressed && !_wasPressed;
        public static bool GetMouseButton(int button) => button == 0 && _pressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !_pressed && _wasPressed;

        /// <summary>Where the mouse is, in pixels, and whether button 0 is held, from the next frame on.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            _nextPosition = position;
            _nextPressed = pressed;
        }

        internal static void BeginFrame()
        {
            _wasPressed = _pressed;
            _pressed = _nextPressed;
            mousePosition = _nextPosition;
        }
    }
}
