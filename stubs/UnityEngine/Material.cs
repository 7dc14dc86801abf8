// Stand-in for UnityEngine.Material (Unity engine): holds a colour.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }

        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }

        public Color color { get; set; } = Color.white;
    }
}
