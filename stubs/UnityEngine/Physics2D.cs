// Stand-in for Unity's API (UnityEngine): simple 2D overlap physics. Circles and boxes (boxes turn
// with their object; scale is not applied), overlap queries filtered by layer mask, and
// OnTriggerEnter2D sent to both objects when two colliders, one of them a trigger, begin to overlap.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal bool Active { get { return enabled && gameObject.IsLive && gameObject.activeInHierarchy; } }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        internal static readonly List<Collider2D> Colliders = new List<Collider2D>();
        static HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>With a zero direction this is an overlap test of the circle at origin.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            // Direction and distance are never read, so every call is this overlap test. Unity
            // sweeps the circle along direction for distance.
            var hits = new List<RaycastHit2D>();
            foreach (var c in Colliders)
                if (c.Active && (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(c, origin, radius))
                    hits.Add(new RaycastHit2D { collider = c });
            return hits.ToArray();
        }

        /// <summary>Sends OnTriggerEnter2D for every pair that began to overlap since the last frame.</summary>
        internal static void Step()
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var live = Colliders.FindAll(c => c.Active);
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Pairs need no Rigidbody2D and ignore layers. Unity sends trigger messages
                    // only when one side has a Rigidbody2D, and skips layer pairs turned off in
                    // the collision matrix.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b)) now.Add((a, b));
                }
            foreach (var pair in now)
                if (!_touching.Contains(pair))
                {
                    Enter(pair.Item1, pair.Item2);
                    Enter(pair.Item2, pair.Item1);
                }
            _touching = now;
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            if (!self.Active || !other.Active) return;
            foreach (var c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour m) Host.Send(m, "OnTriggerEnter2D", other);
        }

        static bool Overlap(Collider2D c, Vector2 centre, float radius)
        {
            var circle = c as CircleCollider2D;
            if (circle != null) return (centre - (Vector2)c.transform.position).magnitude <= radius + circle.radius;
            var box = (BoxCollider2D)c;
            Vector2 local = Quaternion.Inverse(c.transform.rotation) * (Vector3)(centre - (Vector2)c.transform.position);
            var near = new Vector2(Mathf.Clamp(local.x, -box.size.x / 2, box.size.x / 2), Mathf.Clamp(local.y, -box.size.y / 2, box.size.y / 2));
            return (local - near).magnitude <= radius;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca) return Overlap(b, a.transform.position, ca.radius);
            if (b is CircleCollider2D cb) return Overlap(a, b.transform.position, cb.radius);
            Vector2[] pa = Corners((BoxCollider2D)a), pb = Corners((BoxCollider2D)b);
            foreach (var axis in new[] { pa[1] - pa[0], pa[3] - pa[0], pb[1] - pb[0], pb[3] - pb[0] })
            {
                float minA = float.MaxValue, maxA = float.MinValue, minB = float.MaxValue, maxB = float.MinValue;
                foreach (var p in pa) { float d = p.x * axis.x + p.y * axis.y; minA = Mathf.Min(minA, d); maxA = Mathf.Max(maxA, d); }
                foreach (var p in pb) { float d = p.x * axis.x + p.y * axis.y; minB = Mathf.Min(minB, d); maxB = Mathf.Max(maxB, d); }
                if (maxA < minB || maxB < minA) return false;
            }
            return true;
        }

        static Vector2[] Corners(BoxCollider2D box)
        {
            var corners = new Vector2[4];
            float[] xs = { -1, 1, 1, -1 }, ys = { -1, -1, 1, 1 };
            for (int i = 0; i < 4; i++)
                corners[i] = box.transform.position + box.transform.rotation * new Vector3(xs[i] * box.size.x / 2, ys[i] * box.size.y / 2);
            return corners;
        }
    }
}
