// Stand-in for UnityEngine.Collision (Unity engine): what OnCollisionEnter is told about the other body.
namespace UnityEngine
{
    public class Collision
    {
        public Collision() { }

        public GameObject gameObject { get { return null; } }
    }
}
