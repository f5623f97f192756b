// Stand-in for UnityEngine.TextAsset: a text file from Resources.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }

        internal TextAsset(byte[] bytes)
        {
            text = System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
