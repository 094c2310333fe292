// Stand-in for the game engine's 2D physics (not a physics engine): overlap and ray tests against
// circle and rotated box colliders of live objects, computed for real; nothing moves by itself.
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        internal Vector3 scale => transform.lossyScale;
        internal virtual bool Overlaps(Vector2 centre, float radius) => false;
        internal virtual bool Ray(Vector2 origin, Vector2 direction, out float distance)
        {
            distance = 0;
            return false;
        }
    }

    /// <summary>The radius scales with the larger of the object's x and y scale.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Overlaps(Vector2 centre, float r) =>
            Vector2.Distance(centre, transform.position) <= r + radius * System.Math.Max(System.Math.Abs(scale.x), System.Math.Abs(scale.y));
    }

    /// <summary>The size scales with the object and turns with its rotation about z.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        Vector2 Local(Vector2 v) => Quaternion.Inverse(transform.rotation) * (Vector3)v;
        Vector2 Half => new Vector2(System.Math.Abs(size.x * scale.x) / 2, System.Math.Abs(size.y * scale.y) / 2);

        internal override bool Overlaps(Vector2 centre, float r)
        {
            Vector2 p = Local(centre - (Vector2)transform.position), h = Half;
            Vector2 nearest = new Vector2(System.Math.Clamp(p.x, -h.x, h.x), System.Math.Clamp(p.y, -h.y, h.y));
            return Vector2.Distance(p, nearest) <= r;
        }

        /// <summary>Slab test in the box's own frame; a ray that starts inside hits at its origin.</summary>
        internal override bool Ray(Vector2 origin, Vector2 direction, out float distance)
        {
            Vector2 o = Local(origin - (Vector2)transform.position), d = Local(direction), h = Half;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, ha = axis == 0 ? h.x : h.y;
                if (System.Math.Abs(da) < 1e-8f)
                {
                    if (oa < -ha || oa > ha)
                        return false;
                    continue;
                }
                float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            if (far < 0 || near > far)
                return false;
            distance = System.Math.Max(near, 0);
            return true;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Collider2D collider;
        public Transform transform => collider == null ? null : collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The game casts with no 2D direction (Vector3.forward), which is an overlap test
        /// at the origin: every collider that the circle touches, hit at the origin.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction) =>
            Engine.Live<Collider2D>().Where(c => c.Overlaps(origin, radius))
                .Select(c => new RaycastHit2D { point = origin, collider = c }).ToArray();

        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction) =>
            CircleCastAll(origin, radius, direction).FirstOrDefault();

        /// <summary>The nearest collider on the mask's layers within the distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            float bestDistance = distance;
            foreach (Collider2D c in Engine.Live<Collider2D>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Ray(origin, d, out float t) && t <= bestDistance)
                {
                    bestDistance = t;
                    best = new RaycastHit2D { point = origin + d * t, collider = c };
                }
            return best;
        }
    }
}
