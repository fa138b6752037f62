// Stand-in for Unity's 2D physics: bodies move by their velocity (no gravity, no joint solving) and
// trigger messages go to both objects when two colliders, one on a moving body, begin or stop
// overlapping.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints;
        public bool simulated = true;

        public Vector2 position { get => transform.position; set => transform.position = value; }
        /// <summary>
        /// The body moves at once, while Unity moves it during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
        public void AddForce(Vector2 force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force * Time.deltaTime;
        }
        internal bool Moving => simulated && bodyType != RigidbodyType2D.Static && gameObject.activeInHierarchy;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class HingeJoint2D : Joint2D { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector2 Size => Vector2.zero;

        internal bool Contains(Vector2 p, float margin = 0)
        {
            Vector2 c = transform.position, s = Size;
            return System.Math.Abs(p.x - c.x) <= s.x / 2 + margin && System.Math.Abs(p.y - c.y) <= s.y / 2 + margin;
        }

        internal bool Overlaps(Collider2D o)
        {
            Vector2 d = (Vector2)transform.position - (Vector2)o.transform.position;
            return System.Math.Abs(d.x) <= (Size.x + o.Size.x) / 2 && System.Math.Abs(d.y) <= (Size.y + o.Size.y) / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Simulate()
        {
            // Kinematic bodies stay put here, while in Unity a kinematic body moves by its
            // velocity.
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb.simulated && rb.bodyType == RigidbodyType2D.Dynamic && rb.constraints != RigidbodyConstraints2D.FreezeAll)
                    rb.position += rb.velocity * Time.deltaTime;

            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            bool[] moves = colliders.Select(c => c.GetComponentInParent<Rigidbody2D>() is Rigidbody2D rb && rb.Moving).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Overlaps where neither collider is a trigger give no collision messages and
                    // no push apart, while Unity sends OnCollisionEnter2D and separates the
                    // bodies.
                    if ((a.isTrigger || b.isTrigger) && (moves[i] || moves[j]) && a.Overlaps(b)) now.Add((a, b));
                }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Tell(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (Component c in pair.a.gameObject.components.ToList()) Engine.Send(c, message, pair.b);
            foreach (Component c in pair.b.gameObject.components.ToList()) Engine.Send(c, message, pair.a);
        }
    }
}
