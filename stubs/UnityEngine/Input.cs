// Stand-in of the Unity engine: Input, whose touches and mouse are set by the host.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static bool sPressed, sGUIPressed;
        internal static bool sGUIReleased;
        static Touch[] sTouches = new Touch[0];
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => (Touch[])sTouches.Clone();
        public static int touchCount => sTouches.Length;
        public static Touch GetTouch(int index) => sTouches[index];
        public static bool GetMouseButton(int button) => button == 0 && sPressed;

        public static void SetMouse(Vector3 position, bool pressed) { mousePosition = position; sPressed = pressed; }
        public static void SetTouches(params Touch[] touches) { sTouches = touches ?? new Touch[0]; }

        // a release of the button since the last GUI pass is a GUI click
        internal static void EndGUIFrame()
        {
            sGUIReleased = sGUIPressed && !sPressed;
            sGUIPressed = sPressed;
        }

        internal static void Reset()
        {
            sPressed = sGUIPressed = sGUIReleased = false;
            sTouches = new Touch[0];
            mousePosition = Vector3.zero;
            multiTouchEnabled = false;
        }
    }
}
