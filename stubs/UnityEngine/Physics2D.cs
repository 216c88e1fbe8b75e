// Stand-in for Unity's 2D physics (written for this project, not Unity's code): boxes and bodies with
// no solver. A body's MovePosition is applied in the physics step unless the new place overlaps a
// solid collider of another body deeper than before; pairs that begin to touch get OnTriggerEnter2D
// or OnCollisionEnter2D.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4 }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Stored only: the step moves any body with a target whatever its type or frozen axes,
        /// unlike Unity, where static bodies and constraints hold a body in place.
        /// </summary>
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        internal Vector2? target;

        public void MovePosition(Vector2 position) => target = position;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        /// <summary>The axis-aligned box around the turned, scaled box.</summary>
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                float hx = Mathf.Abs(size.x * s.x) / 2, hy = Mathf.Abs(size.y * s.y) / 2;
                float r = transform.eulerAngles.z * Mathf.Deg2Rad, c = Mathf.Abs(Mathf.Cos(r)), n = Mathf.Abs(Mathf.Sin(r));
                return new Bounds(transform.TransformPoint(offset), new Vector3(2 * (c * hx + n * hy), 2 * (n * hx + c * hy), 0));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
        public ContactPoint2D GetContact(int index) => contacts[index];
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Step()
        {
            var colliders = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>())
                .Where(c => c.enabled).ToList();
            var bodyOf = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var box = colliders.ToDictionary(c => c, c => c.bounds);
            var blocked = new Dictionary<(Collider2D, Collider2D), Vector2>();
            foreach (var body in bodyOf.Values.Where(b => b != null && b.target != null).Distinct().ToList())
            {
                Vector3 move = body.target.Value - (Vector2)body.transform.position;
                body.target = null;
                var mine = colliders.Where(c => bodyOf[c] == body).ToList();
                bool free = true;
                foreach (var a in mine.Where(c => !c.isTrigger))
                {
                    var moved = new Bounds(box[a].center + move, box[a].size);
                    foreach (var b in colliders.Where(c => !c.isTrigger && bodyOf[c] != body))
                        if (Overlap(moved, box[b]) && Depth(moved, box[b]) > Depth(box[a], box[b]))
                        {
                            blocked[(a, b)] = Normal(moved, box[b]);
                            free = false;
                        }
                }
                if (!free) continue;
                body.transform.position += move;
                foreach (var c in mine) box[c] = c.bounds;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in colliders.Where(c => bodyOf[c] != null))
                foreach (var b in colliders)
                {
                    if (a == b || bodyOf[a] == bodyOf[b]) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    if (now.Contains(key)) continue;
                    Vector2 normal;
                    if (blocked.TryGetValue((a, b), out normal)) { }
                    else if (blocked.TryGetValue((b, a), out normal)) normal = -normal;
                    else if (Overlap(box[a], box[b])) normal = Normal(box[a], box[b]);
                    else continue;
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTriggerEnter2D", b);
                        Tell(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Tell(a, "OnCollisionEnter2D", Hit(b, normal));
                        Tell(b, "OnCollisionEnter2D", Hit(a, -normal));
                    }
                }
            touching = now;
        }

        /// <summary>
        /// Each collision carries one contact holding only a normal, while Unity's contacts also
        /// give points, and relativeVelocity and Unity's other collision members are absent.
        /// </summary>
        static Collision2D Hit(Collider2D other, Vector2 normal) =>
            new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };

        static void Tell(Collider2D c, string message, object arg)
        {
            if (c != null && c.gameObject.activeInHierarchy) c.gameObject.SendMessage(message, arg);
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        /// <summary>How far the boxes reach into each other along x and along y.</summary>
        static Vector2 Overlaps(Bounds a, Bounds b) =>
            new Vector2(Mathf.Min(a.max.x, b.max.x) - Mathf.Max(a.min.x, b.min.x), Mathf.Min(a.max.y, b.max.y) - Mathf.Max(a.min.y, b.min.y));

        /// <summary>How far a reaches into b along the axis of least overlap; 0 apart.</summary>
        static float Depth(Bounds a, Bounds b)
        {
            var o = Overlaps(a, b);
            return Overlap(a, b) ? Mathf.Min(o.x, o.y) : 0;
        }

        /// <summary>The unit axis of least overlap, pointing from b towards a.</summary>
        static Vector2 Normal(Bounds a, Bounds b)
        {
            var o = Overlaps(a, b);
            return o.x < o.y ? new Vector2(a.center.x < b.center.x ? -1 : 1, 0) : new Vector2(0, a.center.y < b.center.y ? -1 : 1);
        }
    }
}
