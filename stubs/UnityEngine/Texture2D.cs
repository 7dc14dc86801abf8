// Stand-in for UnityEngine.Texture2D (Unity engine): size only, no pixels.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D() { }
    }
}
