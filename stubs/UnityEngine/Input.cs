// Stand-in for UnityEngine.Input (Unity engine): nothing is pressed or touched unless a test sets it with the Set* calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        private static readonly bool[] s_MouseButtons = new bool[3];
        private static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static float GetAxis(string axisName)
        {
            float v;
            return s_Axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < s_MouseButtons.Length && s_MouseButtons[button];
        }

        // Stand-in: set by tests.
        public static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        public static void SetMouseButton(int button, bool held) { s_MouseButtons[button] = held; }

        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

        // Stand-in: releases everything.
        public static void ResetInput()
        {
            s_Axes.Clear();
            for (int i = 0; i < s_MouseButtons.Length; i++)
            {
                s_MouseButtons[i] = false;
            }
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
