// Stand-in for the Unity engine, not the engine: 2D box colliders, their bounds, contacts and ray casts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2f; }
        public Vector3 size => extents * 2f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        // Boxes that touch, up to float rounding, still meet, as Unity keeps a small contact offset.
        internal bool Overlaps(Bounds o, float margin = 0.0001f) =>
            min.x < o.max.x + margin && o.min.x < max.x + margin && min.y < o.max.y + margin && o.min.y < max.y + margin;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal abstract Vector3[] Corners();

        /// <summary>The axis-aligned box around the collider's scaled and turned shape.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3[] c = Corners();
                var min = new Vector3(c.Min(p => p.x), c.Min(p => p.y), 0);
                var max = new Vector3(c.Max(p => p.x), c.Max(p => p.y), 0);
                return new Bounds((min + max) / 2f, max - min);
            }
        }

        /// <summary>Whether the two shapes themselves overlap (no axis separates them).</summary>
        public bool IsTouching(Collider2D other)
        {
            // The answer comes from the corners at the moment of the call, while Unity's
            // IsTouching reports the contacts found in its last physics step.
            if (!gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return false;
            Vector3[] a = Corners(), b = other.Corners();
            foreach (Vector3[] shape in new[] { a, b })
                for (int i = 0; i < shape.Length; i++)
                {
                    Vector3 edge = shape[(i + 1) % shape.Length] - shape[i];
                    var axis = new Vector2(-edge.y, edge.x);
                    float a_min = a.Min(p => p.x * axis.x + p.y * axis.y), a_max = a.Max(p => p.x * axis.x + p.y * axis.y);
                    float b_min = b.Min(p => p.x * axis.x + p.y * axis.y), b_max = b.Max(p => p.x * axis.x + p.y * axis.y);
                    if (a_max <= b_min || b_max <= a_min) return false;
                }
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector3[] Corners()
        {
            float x = size.x / 2, y = size.y / 2;
            return new[] { new Vector3(-x, -y, 0), new Vector3(x, -y, 0), new Vector3(x, y, 0), new Vector3(-x, y, 0) }
                .Select(p => transform.TransformPoint(p + (Vector3)offset)).ToArray();
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        /// <summary>Layers kept apart, as Unity's layer collision settings keep them.</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            foreach (var pair in new[] { (layer1, layer2), (layer2, layer1) })
                if (ignore) ignored.Add(pair); else ignored.Remove(pair);
        }

        /// <summary>The nearest collider on the mask's layers whose bounds the segment enters.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.MaxValue };
            float length = direction.magnitude;
            if (length == 0) return new RaycastHit2D();
            var dir = new Vector2(direction.x / length, direction.y / length);
            foreach (Collider2D c in Engine.FindAll<Collider2D>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float t_min = 0, t_max = distance;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                    if (d == 0) { if (o < lo || o > hi) t_min = float.MaxValue; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    t_min = System.Math.Max(t_min, System.Math.Min(t1, t2));
                    t_max = System.Math.Min(t_max, System.Math.Max(t1, t2));
                }
                if (t_min <= t_max && t_min < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = t_min, point = new Vector2(origin.x + dir.x * t_min, origin.y + dir.y * t_min) };
            }
            return hit.collider ? hit : new RaycastHit2D();
        }
    }
}
