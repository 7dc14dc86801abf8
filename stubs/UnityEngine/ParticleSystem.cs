// Stand-in for UnityEngine.ParticleSystem (Unity engine): emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play(bool withChildren = true) { }
    }
}
