// Stand-in for UnityEngine.AndroidJavaClass: a Java class by name; static fields are plain stand-in objects.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject(m_className + "." + fieldName);
            }
            return default(FieldType);
        }
    }
}
