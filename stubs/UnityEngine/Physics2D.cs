// Stand-in for the Unity engine's 2D physics (UnityEngine): box colliders that contain points, and a raycast at a point.

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static long lastStamp;
        [System.NonSerialized] internal long stamp;
        public Vector2 offset { get; set; }

        internal override void OnAttached() { stamp = ++lastStamp; Engine.colliders.Add(this); }
        internal override void OnRemoved() { Engine.colliders.Remove(this); }
        internal override void OnLive() { stamp = ++lastStamp; }

        public Vector2 center { get { return (Vector2)transform.position + offset; } }

        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>
        /// The box is axis-aligned in world units, so the transform's rotation and scale are
        /// ignored, while a Unity BoxCollider2D follows both.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 d = point - center;
            return System.Math.Abs(d.x) <= size.x / 2f && System.Math.Abs(d.y) <= size.y / 2f;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

        // Tests only the origin point: the most recently enabled matching collider that contains it.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Collider2D hit = OverlapPoint(origin, layerMask);
            // Only collider and point are filled in, and the point is the origin itself. A Unity
            // hit also carries a normal, a distance and a fraction.
            return new RaycastHit2D { collider = hit, point = hit != null ? origin : Vector2.zero };
        }

        static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D best = null;
            foreach (Collider2D c in Engine.colliders)
                if (c.live && ((1 << c.gameObject.layer) & layerMask) != 0 && c.OverlapPoint(point) && (best == null || c.stamp > best.stamp))
                    best = c;
            return best;
        }
    }

    public struct LayerMask
    {
        int mask;

        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { mask = v }; }
    }
}
