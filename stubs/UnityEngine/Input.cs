// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase: the host feeds touches, mouse and axes; see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static bool s_Held, s_HeldThisFrame, s_HeldLastFrame;

        static Input() => Host.Resetting += () =>
        {
            s_Touches = new Touch[0];
            s_Axes.Clear();
            mousePosition = Vector3.zero;
            s_Held = s_HeldThisFrame = s_HeldLastFrame = false;
        };

        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => (Touch[])s_Touches.Clone();
        public static Touch GetTouch(int index) => s_Touches[index];

        public static Vector3 mousePosition { get; private set; }
        // Only the primary button (0) exists; its state is taken at the start of each frame.
        public static bool GetMouseButton(int button) => button == 0 && s_HeldThisFrame;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_HeldThisFrame && !s_HeldLastFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && !s_HeldThisFrame && s_HeldLastFrame;

        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out float v) ? v : 0f;

        // Host-facing: each value is kept until changed.
        public static void SetTouches(params Touch[] touches) => s_Touches = (Touch[])(touches ?? new Touch[0]).Clone();
        public static void SetMouse(Vector3 position, bool down) { mousePosition = position; s_Held = down; }
        public static void SetAxis(string name, float value) => s_Axes[name] = value;

        // Host.Frame calls this first in every frame: the button edges are between the last two frames.
        internal static void BeginFrame()
        {
            s_HeldLastFrame = s_HeldThisFrame;
            s_HeldThisFrame = s_Held;
        }
    }
}
