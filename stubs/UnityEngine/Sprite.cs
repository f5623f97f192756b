// Stand-in for UnityEngine.Sprite: made from a texture, whose name it takes.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite s = new Sprite();
            s.name = texture != null ? texture.name : "Sprite";
            return s;
        }
    }
}
