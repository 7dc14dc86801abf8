// Stand-in for UnityEngine.Input (Unity engine): nothing is pressed or touched.
namespace UnityEngine
{
    public static class Input
    {
        private static Touch[] s_Touches = new Touch[0];

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static float GetAxis(string axisName) { return 0f; }

        public static bool GetMouseButton(int button) { return false; }
    }
}
