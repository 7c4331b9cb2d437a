// Stand-in for Unity's 2D colliders: boxes whose overlap the frame loop checks for triggers.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 extent = Vector3.Scale(scale, size);
                return new Bounds(transform.position + Vector3.Scale(scale, offset),
                    new Vector3(System.Math.Abs(extent.x), System.Math.Abs(extent.y), 0));
            }
        }
    }
}
