// Stand-in for Unity's 2D colliders: boxes whose overlap the frame loop checks for triggers.
namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                Vector3 extent = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.position, new Vector3(System.Math.Abs(extent.x), System.Math.Abs(extent.y), 0));
            }
        }
    }
}
