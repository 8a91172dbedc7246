// Stand-in for the Unity engine: the input and screen that the host sets for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape, LeftArrow, RightArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public static class Input
    {
        public static Vector3 mousePosition, acceleration;
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool held, pressed, released;

        public static void SetMouseButton(bool down)
        {
            pressed = down && !held;
            released = !down && held;
            held = down;
        }
        /// <summary>
        /// The button number is ignored; Unity keeps left, right and middle apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => pressed;
        public static bool GetMouseButtonUp(int button) => released;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        // What happened this frame is over: a new touch stays still, an ended one goes.
        internal static void EndFrame()
        {
            pressed = released = false;
            keysDown.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
                if (touches[i].phase == TouchPhase.Began) touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
        }
    }
}
