// Stand-in for UnityEngine.AndroidJavaObject (Unity engine, the Java device bridge): records calls and answers with defaults (or a test's own Answers).
using System.Collections.Generic;

namespace UnityEngine
{
    // Answers: "" for string, a blank bridge object for AndroidJavaObject, default(T) otherwise.
    public class AndroidJavaObject : System.IDisposable
    {
        // Stand-in: every call and field read through any bridge object, oldest first ("com.x.Activity.request(getuid)").
        public static readonly List<string> Calls = new List<string>();

        // Stand-in: a test's own device answers to string calls, by "method(args)" ("request(getuid)"); "" otherwise.
        public static readonly Dictionary<string, string> Answers = new Dictionary<string, string>();

        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        private void Record(string member, object[] args)
        {
            lock (Calls)
            {
                Calls.Add(m_ClassName + "." + member + "(" + (args == null ? "" : string.Join(", ", args)) + ")");
            }
        }

        private T Answer<T>(string member)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)(object)"";
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(m_ClassName + "." + member);
            }
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Record(methodName, args);
            string answer;
            if (typeof(ReturnType) == typeof(string) && Answers.TryGetValue(methodName + "(" + string.Join(", ", args) + ")", out answer))
            {
                return (ReturnType)(object)answer;
            }
            return Answer<ReturnType>(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            Record(fieldName, null);
            return Answer<FieldType>(fieldName);
        }

        public void Dispose() { }
    }
}
