// Stand-in for UnityEngine.Material (Unity engine): holds a colour.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }

        public Color color { get; set; } = Color.white;
    }
}
