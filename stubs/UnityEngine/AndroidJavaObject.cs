// Stand-in for UnityEngine.AndroidJavaObject: no Java here; calls are logged and answer the type's default.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string m_className;

        public AndroidJavaObject(string className)
        {
            m_className = className;
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Debug.Log("[Android] " + m_className + "." + methodName + "(" + string.Join(", ", args) + ")");
            return default(ReturnType);
        }
    }
}
