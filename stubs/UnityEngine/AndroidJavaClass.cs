// Stand-in for UnityEngine.AndroidJavaClass (Unity engine, the Java device bridge): a Java class for static calls.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
