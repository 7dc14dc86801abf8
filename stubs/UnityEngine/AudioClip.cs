// Stand-in for UnityEngine.AudioClip (Unity engine): a sound asset with no samples.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }
    }
}
