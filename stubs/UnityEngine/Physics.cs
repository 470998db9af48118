// Stand-in for Unity's engine (not Unity): colliders, contacts and raycasts on axis-aligned boxes.
// There is no simulation: nothing falls or bounces by itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static int nextId;
        internal readonly int contactId = ++nextId;
        public bool isTrigger;

        internal virtual Vector2 LocalSize { get { return Vector2.one; } }
        internal virtual Vector2 LocalCenter { get { return Vector2.zero; } }

        /// <summary>The world box: center and size through the transform's position and scale.</summary>
        internal void Box(out Vector2 min, out Vector2 max)
        {
            // The box ignores the transform's rotation and stays axis-aligned, unlike Unity's
            // BoxCollider2D, which turns with the object; a collider rotated by 45 degrees still
            // tests as an upright box here.
            var s = transform.lossyScale;
            var p = transform.position;
            var c = new Vector2(p.x + LocalCenter.x * s.x, p.y + LocalCenter.y * s.y);
            var half = new Vector2(Math.Abs(LocalSize.x * s.x) / 2, Math.Abs(LocalSize.y * s.y) / 2);
            min = c - half;
            max = c + half;
        }

        internal bool WaitsForStart()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.components.OfType<MonoBehaviour>().Any(b => b.awoken && b.enabled && !b.started)) return true;
            return false;
        }

        internal Rigidbody2D Body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 center;
        public PhysicsMaterial2D sharedMaterial;
        internal override Vector2 LocalSize { get { return size; } }
        internal override Vector2 LocalCenter { get { return center; } }
    }

    /// <summary>
    /// No shape data is kept, so this collider acts as the base class's unit box scaled by the
    /// transform, unlike Unity, which uses the polygon's points.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        internal static Dictionary<(int, int), (Collider2D, Collider2D)> contacts = new Dictionary<(int, int), (Collider2D, Collider2D)>();

        static IEnumerable<T> Active<T>() where T : Component
        {
            return Engine.objects.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, Mathf.Infinity, ~(1 << 2));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, ~(1 << 2));
        }

        /// <summary>The nearest enabled collider in the mask along the segment, skipping colliders
        /// that contain the origin.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D();
            if (dir.magnitude == 0) return best;
            float nearest = distance;
            foreach (var c in Active<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Box(out var min, out var max);
                // A collider that contains the origin is skipped in this stub, unlike Unity's
                // default (queriesStartInColliders on), which reports that collider at distance
                // zero.
                if (origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y) continue;
                if (Slab(origin.x, dir.x, min.x, max.x, out var t0x, out var t1x) &&
                    Slab(origin.y, dir.y, min.y, max.y, out var t0y, out var t1y))
                {
                    float enter = Math.Max(Math.Max(t0x, t0y), 0), exit = Math.Min(t1x, t1y);
                    if (enter <= exit && enter <= nearest)
                    {
                        nearest = enter;
                        best = new RaycastHit2D { collider = c, point = origin + dir * enter, distance = enter };
                    }
                }
            }
            return best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
        {
            return Linecast(start, end, ~(1 << 2));
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask);
        }

        internal static bool Slab(float origin, float dir, float min, float max, out float t0, out float t1)
        {
            if (Math.Abs(dir) < 1e-9f)
            {
                t0 = float.NegativeInfinity; t1 = float.PositiveInfinity;
                return origin >= min && origin <= max;
            }
            float a = (min - origin) / dir, b = (max - origin) / dir;
            t0 = Math.Min(a, b); t1 = Math.Max(a, b);
            return t1 >= 0;
        }

        /// <summary>Begins, keeps and ends contacts between overlapping colliders, one side at least
        /// with a rigidbody, and sends the trigger or collision messages to both sides.</summary>
        internal static void UpdateContacts()
        {
            // An object whose scripts wait for Start joins the contacts on the frame after it.
            var colliders = Active<Collider2D>().Where(c => c.enabled && !c.WaitsForStart()).ToList();
            var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                var a = colliders[i];
                a.Box(out var minA, out var maxA);
                var bodyA = a.Body;
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var b = colliders[j];
                    var bodyB = b.Body;
                    if (bodyA == null && bodyB == null) continue;
                    if (bodyA != null && ReferenceEquals(bodyA, bodyB)) continue;
                    b.Box(out var minB, out var maxB);
                    if (minA.x < maxB.x && minB.x < maxA.x && minA.y < maxB.y && minB.y < maxA.y)
                        now[Key(a, b)] = (a, b);
                }
            }
            var before = contacts;
            contacts = now;
            foreach (var pair in now)
                Send(pair.Value.Item1, pair.Value.Item2, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key) && !pair.Value.Item1.destroyed && !pair.Value.Item2.destroyed)
                    Send(pair.Value.Item1, pair.Value.Item2, "Exit");
        }

        static (int, int) Key(Collider2D a, Collider2D b)
        {
            return a.contactId < b.contactId ? (a.contactId, b.contactId) : (b.contactId, a.contactId);
        }

        static void Send(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            SendSide(a, b, trigger, phase);
            SendSide(b, a, trigger, phase);
        }

        static void SendSide(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.Body;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var target in targets)
                foreach (var script in target.components.OfType<MonoBehaviour>().Where(s => s.awoken).ToList())
                {
                    if (trigger) script.Call("OnTrigger" + phase + "2D", other);
                    else script.Call("OnCollision" + phase + "2D", new Collision2D { collider = other });
                }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled BoxCollider in the mask along the ray, for touches.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            bool found = false;
            var boxes = Engine.objects.Where(g => g.InScene && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider>()).ToList();
            foreach (var box in boxes)
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                // Only BoxCollider is tested, as an axis-aligned box that ignores rotation, unlike
                // Unity, which casts against every 3D collider shape in its rotated pose.
                var s = box.transform.lossyScale;
                var p = box.transform.position;
                var c = new Vector3(p.x + box.center.x * s.x, p.y + box.center.y * s.y, p.z + box.center.z * s.z);
                var half = new Vector3(Math.Abs(box.size.x * s.x), Math.Abs(box.size.y * s.y), Math.Abs(box.size.z * s.z)) / 2;
                var o = ray.origin; var d = ray.direction;
                if (Physics2D.Slab(o.x, d.x, c.x - half.x, c.x + half.x, out var ax, out var bx) &&
                    Physics2D.Slab(o.y, d.y, c.y - half.y, c.y + half.y, out var ay, out var by) &&
                    Physics2D.Slab(o.z, d.z, c.z - half.z, c.z + half.z, out var az, out var bz))
                {
                    // A ray that starts inside a box hits it at distance zero in this stub, unlike
                    // Unity, whose 3D raycast doesn't detect colliders that contain the ray's
                    // origin.
                    float enter = Math.Max(0, Math.Max(ax, Math.Max(ay, az))), exit = Math.Min(bx, Math.Min(by, bz));
                    if (enter <= exit && enter <= nearest)
                    {
                        nearest = enter;
                        found = true;
                        hitInfo = new RaycastHit { point = o + d * enter, collider = box };
                    }
                }
            }
            return found;
        }
    }
}
