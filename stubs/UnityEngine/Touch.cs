// Stand-in for UnityEngine.Touch (Unity engine): one finger on the screen.
namespace UnityEngine
{
    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }
}
