// Stand-in for the Unity engine: colliders, as shapes in the world that rays can hit (no physics simulation).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        /// <summary>The shape in local space: its centre and size.</summary>
        internal virtual Bounds LocalBounds
        {
            get { return new Bounds(Vector3.zero, Vector3.zero); }
        }

        /// <summary>The world-space box that holds the shape.</summary>
        public Bounds bounds
        {
            get
            {
                var local = LocalBounds;
                var e = local.extents;
                var t = transform;
                var result = new Bounds(t.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    var corner = local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    result.Encapsulate(t.TransformPoint(corner));
                }
                return result;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }

        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds LocalBounds
        {
            get { return new Bounds(center, size); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBounds
        {
            // Unity keeps a sphere round, scaled by the largest axis of the scale and unchanged by
            // rotation; here the cube around it is transformed, so rotation or uneven scale
            // changes the bounds.
            get { return new Bounds(center, Vector3.one * (radius * 2f)); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        /// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
        public int direction { get; set; } = 1;

        internal override Bounds LocalBounds
        {
            get
            {
                var size = Vector3.one * (radius * 2f);
                size[direction] = Mathf.Max(height, radius * 2f);
                return new Bounds(center, size);
            }
        }
    }
}
