// Stand-in for UnityEngine.Texture (Unity engine): size only, no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
