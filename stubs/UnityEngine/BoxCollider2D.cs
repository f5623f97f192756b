// Stand-in for UnityEngine.BoxCollider2D: a box from the transform's position, offset, size and lossy scale.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 center = transform.position + Vector3.Scale(scale, offset);
                Vector3 extent = new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), 0f);
                return new Bounds(new Vector3(center.x, center.y, transform.position.z), extent);
            }
        }
    }
}
