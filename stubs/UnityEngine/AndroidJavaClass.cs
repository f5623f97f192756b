// Stand-in for UnityEngine.AndroidJavaClass: a Java class by name; its static fields are stand-in objects.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)(object)new AndroidJavaObject(m_className + "." + fieldName);
        }
    }
}
