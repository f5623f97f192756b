// Stand-in for UnityEngine.Texture2D: a blank image of a size (read from a PNG header when loaded from a file).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal static Texture2D FromImageBytes(byte[] data, string name)
        {
            int w = 1;
            int h = 1;
            // PNG: 8-byte signature, then the IHDR chunk with big-endian width and height at offsets 16 and 20.
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
            {
                w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            Texture2D tex = new Texture2D(w, h);
            tex.name = name;
            return tex;
        }
    }
}
