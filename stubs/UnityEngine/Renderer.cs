// Stand-in for UnityEngine.Renderer (Unity engine): visibility flag and material; draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // Like Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }
}
