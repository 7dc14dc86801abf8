// Stand-in for UnityEngine.Texture (Unity engine): no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
    }
}
