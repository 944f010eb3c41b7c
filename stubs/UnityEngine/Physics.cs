// Stand-in of the Unity engine: 2D physics with circle colliders; bodies move by their velocity, with no response.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Colliders touch when their centres lie within the summed radii, each scaled by its larger
    /// absolute lossy x or y scale; masks test the object's layer bit.
    /// </summary>
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual float WorldRadius => 0;

        public bool IsTouching(Collider2D other) =>
            Vector2.Distance(transform.position, other.transform.position) <= WorldRadius + other.WorldRadius;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Host.Live<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 &&
                                               Vector2.Distance(c.transform.position, point) <= radius + c.WorldRadius).ToArray();
    }
}
