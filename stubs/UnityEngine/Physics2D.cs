// Stand-in for Unity's 2D physics, plainly: a Rigidbody2D moves by its velocity under gravity; Box and Circle
// colliders; a trigger that starts to overlap another collider sends OnTriggerEnter2D to both objects' scripts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, gravityScale = 1, drag, angularDrag;
        public bool simulated = true, freezeRotation;
        public RigidbodyType2D bodyType;
        public RigidbodyConstraints2D constraints;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += mode == ForceMode2D.Impulse ? f / mass : f / mass * Time.fixedDeltaTime;
        }
        [System.NonSerialized] bool moved;
        // The move takes the place of this step's motion, as Box2D's MovePosition does.
        public void MovePosition(Vector2 p) { position = p; moved = true; }
        internal void Step(float dt)
        {
            bool skip = moved;
            moved = false;
            // Drag and angularDrag are never applied here, unlike Unity.
            if (skip || !simulated || bodyType != RigidbodyType2D.Dynamic || !gameObject.activeInHierarchy) return;
            velocity += Physics2D.gravity * gravityScale * dt;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0;
            position += velocity * dt;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) == 0 && !freezeRotation && angularVelocity != 0) rotation += angularVelocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds => new Bounds(Center, Extents * 2);
        internal Vector2 Center => transform.TransformPoint(offset);
        internal abstract Vector2 Extents { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); return new Vector2(r, r); } }
    }

    /// <summary>
    /// Polygon and capsule colliders act as boxes here, unlike Unity's own shapes.
    /// </summary>
    public class PolygonCollider2D : BoxCollider2D { }
    public class CapsuleCollider2D : BoxCollider2D { }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() { gravity = new Vector2(0, -9.81f); touching.Clear(); }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 ca = a.Center, cb = b.Center, ea = a.Extents, eb = b.Extents;
            // A circle against a box is tested as two unrotated boxes, unlike Unity's exact
            // shapes.
            if (a is CircleCollider2D && b is CircleCollider2D) return (ca - cb).magnitude <= ea.x + eb.x;
            return Mathf.Abs(ca.x - cb.x) <= ea.x + eb.x && Mathf.Abs(ca.y - cb.y) <= ea.y + eb.y;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(dt);
            var cols = new List<Collider2D>();
            var bodies = new List<Rigidbody2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                Rigidbody2D rb = c.attachedRigidbody;
                if (!c.enabled || rb != null && !rb.simulated) continue;
                cols.Add(c);
                bodies.Add(rb);
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D a, Collider2D b)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Solid colliders never push apart here, and no Stay or Exit message is sent,
                    // unlike Unity.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(bodies[i], null) && ReferenceEquals(bodies[j], null)) continue;
                    if (!Overlap(a, b)) continue;
                    var key = a.id < b.id ? (a, b) : (b, a);
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((a, b));
                }
            touching = now;
            // Within one step, the nearer of two colliders is the one touched first.
            foreach (var (a, b) in entered.OrderBy(p => (p.a.Center - p.b.Center).sqrMagnitude))
            {
                if (a.destroyed || b.destroyed) continue;
                Host.Send(a.gameObject, "OnTriggerEnter2D", b);
                if (!b.destroyed && !a.destroyed) Host.Send(b.gameObject, "OnTriggerEnter2D", a);
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
            => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
            => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.simulated) && (layerMask & 1 << c.gameObject.layer) != 0)
                .Where(c => { Vector2 d = c.Center - point, e = c.Extents; return Mathf.Max(0, Mathf.Abs(d.x) - e.x) * Mathf.Max(0, Mathf.Abs(d.x) - e.x) + Mathf.Max(0, Mathf.Abs(d.y) - e.y) * Mathf.Max(0, Mathf.Abs(d.y) - e.y) <= radius * radius; })
                .ToArray();
    }

    // 3D collider, only as a parameter type.
    public class Collider : Behaviour { public bool isTrigger; }
}
