// Stand-in for UnityEngine.Canvas (Unity engine): holds its settings; draws nothing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
