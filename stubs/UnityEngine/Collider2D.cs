// Stand-in for UnityEngine.Collider2D: the 2D collider base, with world-space bounds.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }
}
