// Stand-in for Unity's physics: sphere, box and capsule colliders placed by their transforms,
// rigidbodies that move each step and rest on a flat ground at y = 0 (the terrain's stand-in),
// and the trigger and collision messages between overlapping colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        static int nextId;
        internal int id = nextId++;
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal override void OnCloned() { id = nextId++; }

        internal Rigidbody Body()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                if (rb != null) return rb;
            }
            return null;
        }

        /// <summary>The world shape: a sphere (half is null) or a box with its axes and half sizes.</summary>
        internal abstract void Shape(out Vector3 c, out Vector3[] axes, out float[] half, out float radius);

        internal static float MaxScale(Vector3 s) { return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }

        internal void Box(Vector3 size, out Vector3 c, out Vector3[] axes, out float[] half)
        {
            Quaternion r = transform.rotation;
            Vector3 s = transform.lossyScale;
            c = transform.TransformPoint(center);
            axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
            half = new[] { Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2 };
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override void Shape(out Vector3 c, out Vector3[] axes, out float[] half, out float r)
        {
            c = transform.TransformPoint(center);
            axes = null; half = null;
            r = radius * MaxScale(transform.lossyScale);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override void Shape(out Vector3 c, out Vector3[] axes, out float[] half, out float r)
        {
            Box(size, out c, out axes, out half);
            r = 0;
        }
    }

    /// <summary>Taken as the box around it along its direction (0 x, 1 y, 2 z).</summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override void Shape(out Vector3 c, out Vector3[] axes, out float[] half, out float r)
        {
            float d = 2 * radius, h = Math.Max(height, d);
            Box(direction == 0 ? new Vector3(h, d, d) : direction == 1 ? new Vector3(d, h, d) : new Vector3(d, d, h), out c, out axes, out half);
            r = 0;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>
        /// Velocity changes at once here: force (0, 10, 0) on mass 2 with fixedDeltaTime 0.02 adds
        /// 0.1 to y immediately. Unity's default ForceMode.Force applies the force during the next
        /// physics step instead.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force / mass * Time.fixedDeltaTime; }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 impulse;
    }

    internal static class Physics
    {
        static HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();

        internal static void Reset() { contacts.Clear(); }

        internal static void Step(float dt)
        {
            List<GameObject> live = Host.SceneObjects().Where(g => g.activeInHierarchy).ToList();
            foreach (Rigidbody rb in live.SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (rb.isKinematic || rb.destroyed) continue;
                if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
                Vector3 p = rb.transform.position + rb.velocity * dt;
                if (p.y <= 0)
                {
                    p.y = 0;
                    if (rb.velocity.y < 0) rb.velocity.y = 0;
                    // On the ground the body loses its sliding speed.
                    float keep = Math.Max(0, 1 - 10 * dt);
                    rb.velocity.x *= keep;
                    rb.velocity.z *= keep;
                }
                rb.transform.position = p;
            }

            List<Collider> all = live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
            var bodies = new Dictionary<Collider, Rigidbody>();
            var shapes = new Dictionary<Collider, Shape>();
            foreach (Collider c in all)
            {
                bodies[c] = c.Body();
                Shape s = new Shape();
                c.Shape(out s.c, out s.axes, out s.half, out s.r);
                s.bound = s.half == null ? s.r : (float)Math.Sqrt(s.half[0] * s.half[0] + s.half[1] * s.half[1] + s.half[2] * s.half[2]);
                shapes[c] = s;
            }
            var now = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (bodies[a] == null && bodies[b] == null) continue;
                    if (ReferenceEquals(bodies[a], bodies[b])) continue;
                    if (!Overlap(shapes[a], shapes[b])) continue;
                    now.Add(a.id < b.id ? Tuple.Create(a, b) : Tuple.Create(b, a));
                }
            }
            var before = contacts;
            contacts = now;
            // For solid (non-trigger) pairs only the enter message is ever sent. Unity also sends
            // OnCollisionStay and OnCollisionExit, which this step never does.
            foreach (var pair in now.ToList())
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                if (!before.Contains(pair))
                {
                    if (trigger) Both(pair, "OnTriggerEnter");
                    else { Hit(pair.Item1, pair.Item2, bodies); Hit(pair.Item2, pair.Item1, bodies); }
                }
                else if (trigger) Both(pair, "OnTriggerStay");
            }
            foreach (var pair in before)
            {
                if (now.Contains(pair) || !Alive(pair.Item1) || !Alive(pair.Item2)) continue;
                if (pair.Item1.isTrigger || pair.Item2.isTrigger) Both(pair, "OnTriggerExit");
            }
        }

        static bool Alive(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        static void Both(Tuple<Collider, Collider> pair, string message)
        {
            Tell(pair.Item1, message, pair.Item2);
            Tell(pair.Item2, message, pair.Item1);
        }

        /// <summary>Sends to the collider's object and, if other, to its rigidbody's object.</summary>
        static void Tell(Collider self, string message, object arg)
        {
            if (!Alive(self)) return;
            GameObject g = self.gameObject;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Host.Send(b, message, arg);
            Rigidbody rb = self.Body();
            if (rb != null && rb.gameObject != g)
                foreach (MonoBehaviour b in rb.gameObject.components.OfType<MonoBehaviour>().ToList()) Host.Send(b, message, arg);
        }

        static void Hit(Collider self, Collider other, Dictionary<Collider, Rigidbody> bodies)
        {
            Rigidbody mine = bodies[self], theirs = bodies[other];
            Vector3 v = (mine == null ? Vector3.zero : mine.velocity) - (theirs == null ? Vector3.zero : theirs.velocity);
            // impulse here is the relative velocity times the receiver's mass, or times 1 with no
            // rigidbody, not the impulse Unity's solver applied to resolve the contact.
            Tell(self, "OnCollisionEnter", new Collision { gameObject = other.gameObject, impulse = v * (mine == null ? 1 : mine.mass) });
        }

        class Shape
        {
            public Vector3 c;
            public Vector3[] axes;
            public float[] half;
            public float r;
            public float bound;
        }

        static bool Overlap(Shape a, Shape b)
        {
            if ((a.c - b.c).sqrMagnitude > (a.bound + b.bound) * (a.bound + b.bound)) return false;
            if (a.half == null && b.half == null) return (a.c - b.c).sqrMagnitude <= (a.r + b.r) * (a.r + b.r);
            if (a.half == null) return SphereBox(a.c, a.r, b.c, b.axes, b.half);
            if (b.half == null) return SphereBox(b.c, b.r, a.c, a.axes, a.half);
            return BoxBox(a.c, a.axes, a.half, b.c, b.axes, b.half);
        }

        static bool SphereBox(Vector3 c, float r, Vector3 bc, Vector3[] axes, float[] half)
        {
            Vector3 d = c - bc, closest = bc;
            for (int i = 0; i < 3; i++)
                closest += axes[i] * Math.Max(-half[i], Math.Min(half[i], Vector3.Dot(d, axes[i])));
            return (c - closest).sqrMagnitude <= r * r;
        }

        /// <summary>Separating axis test of two oriented boxes.</summary>
        static bool BoxBox(Vector3 ca, Vector3[] xa, float[] ha, Vector3 cb, Vector3[] xb, float[] hb)
        {
            var tests = new List<Vector3>(xa.Concat(xb));
            foreach (Vector3 u in xa) foreach (Vector3 v in xb) tests.Add(Vector3.Cross(u, v));
            Vector3 d = cb - ca;
            foreach (Vector3 l in tests)
            {
                if (l.sqrMagnitude < 1e-8f) continue;
                float pa = 0, pb = 0;
                for (int i = 0; i < 3; i++) { pa += ha[i] * Math.Abs(Vector3.Dot(xa[i], l)); pb += hb[i] * Math.Abs(Vector3.Dot(xb[i], l)); }
                if (Math.Abs(Vector3.Dot(d, l)) > pa + pb) return false;
            }
            return true;
        }
    }
}
