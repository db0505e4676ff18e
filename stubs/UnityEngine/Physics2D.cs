/*
 * A stand-in for Unity's engine: 2D physics with axis-aligned box colliders. Bodies fall and move
 * by their velocity, solid overlaps are pushed apart, and trigger and collision messages are sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal bool takesPart => enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy;

        internal virtual Vector2 min => transform.position;
        internal virtual Vector2 max => transform.position;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        Vector2 scale => new Vector2(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        Vector2 center => (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
        Vector2 half => new Vector2(Math.Abs(size.x) * scale.x / 2, Math.Abs(size.y) * scale.y / 2);
        internal override Vector2 min => center - half;
        internal override Vector2 max => center + half;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] Vector2 force;

        /// <summary>Adds force x step time to the velocity in the next physics step (mass 1).</summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        internal bool CanMove(int axis)
        {
            var frozen = axis == 0 ? RigidbodyConstraints2D.FreezePositionX : RigidbodyConstraints2D.FreezePositionY;
            return !isKinematic && (constraints & frozen) == 0;
        }

        internal void Move(float dt)
        {
            // Force is added to velocity even when isKinematic is set, unlike Unity, where a
            // kinematic Rigidbody2D ignores AddForce.
            velocity += force * dt;
            force = new Vector2(0, 0);
            if (!isKinematic)
            {
                // Gravity is a fixed 9.81 downward scaled by gravityScale, unlike Unity, where it
                // comes from Physics2D.gravity and can be changed.
                velocity.y -= 9.81f * gravityScale * dt;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                velocity.x = 0;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                velocity.y = 0;
            }
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;

        public Transform transform => collider ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> triggering = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Every collider the ray hits, triggers included, nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            Vector2 d = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D collider in Colliders())
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool missed = false;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? collider.min.x : collider.min.y, hi = axis == 0 ? collider.max.x : collider.max.y;
                    if (Math.Abs(dir) < 1e-9f)
                    {
                        missed |= o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                float distance = Math.Max(near, 0);
                if (!missed && far >= distance)
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = distance, point = origin + d * distance });
                }
            }
            return hits.OrderBy(hit => hit.distance).ToArray();
        }

        /// <summary>The nearest hit of RaycastAll, or an empty hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction);
            return hits.Length > 0 ? hits[0] : new RaycastHit2D();
        }

        internal static void Clear()
        {
            triggering.Clear();
            touching.Clear();
        }

        static List<Collider2D> Colliders()
        {
            var found = new List<Collider2D>();
            foreach (GameObject obj in EngineLoop.objects)
            {
                foreach (Collider2D collider in obj.GetComponents<Collider2D>())
                {
                    if (collider.takesPart)
                    {
                        found.Add(collider);
                    }
                }
            }
            return found;
        }

        static float Overlap(Collider2D a, Collider2D b, int axis)
        {
            return axis == 0
                ? Math.Min(a.max.x, b.max.x) - Math.Max(a.min.x, b.min.x)
                : Math.Min(a.max.y, b.max.y) - Math.Max(a.min.y, b.min.y);
        }

        /// <summary>One physics step: bodies move, solid overlaps are pushed apart, messages are sent.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject obj in EngineLoop.objects.ToArray())
            {
                Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
                if (body && obj.inScene && obj.activeInHierarchy)
                {
                    body.Move(dt);
                }
            }
            List<Collider2D> colliders = Colliders();
            var pairs = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // Only colliders on one GameObject are skipped, so colliders on different
                    // children of one Rigidbody2D still push and message each other, unlike Unity,
                    // where colliders of the same body never interact.
                    if (colliders[i].gameObject != colliders[j].gameObject)
                    {
                        pairs.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach (var (a, b) in pairs)
            {
                if (!a.isTrigger && !b.isTrigger)
                {
                    PushApart(a, b);
                }
            }
            var nowTouching = new HashSet<(Collider2D, Collider2D)>(pairs.Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger
                && (Moving(p.Item1) || Moving(p.Item2)) && Overlap(p.Item1, p.Item2, 0) >= -0.01f && Overlap(p.Item1, p.Item2, 1) >= -0.01f));
            // Only OnCollisionEnter2D is sent here; Unity also sends OnCollisionStay2D and
            // OnCollisionExit2D.
            foreach (var (a, b) in nowTouching.Where(p => !touching.Contains(p)).ToArray())
            {
                Deliver(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                Deliver(b, "OnCollisionEnter2D", new Collision2D { collider = a });
            }
            touching = nowTouching;
            // Trigger pairs need no Rigidbody2D here, unlike Unity, where one side must have one;
            // OnTriggerStay2D is never sent.
            var nowTriggering = new HashSet<(Collider2D, Collider2D)>(pairs.Where(p => (p.Item1.isTrigger || p.Item2.isTrigger)
                && p.Item1.takesPart && p.Item2.takesPart && Overlap(p.Item1, p.Item2, 0) > 0 && Overlap(p.Item1, p.Item2, 1) > 0));
            foreach (var (a, b) in triggering.Where(p => !nowTriggering.Contains(p)).ToArray())
            {
                Deliver(a, "OnTriggerExit2D", b);
                Deliver(b, "OnTriggerExit2D", a);
            }
            foreach (var (a, b) in nowTriggering.Where(p => !triggering.Contains(p)).ToArray())
            {
                Deliver(a, "OnTriggerEnter2D", b);
                Deliver(b, "OnTriggerEnter2D", a);
            }
            triggering = nowTriggering;
        }

        static bool Moving(Collider2D collider)
        {
            Rigidbody2D body = collider.attachedRigidbody;
            return body && !body.isKinematic;
        }

        static void PushApart(Collider2D a, Collider2D b)
        {
            float ox = Overlap(a, b, 0), oy = Overlap(a, b, 1);
            if (ox <= 0 || oy <= 0)
            {
                return;
            }
            int axis = ox < oy ? 0 : 1;
            Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
            bool moveA = bodyA && bodyA.CanMove(axis), moveB = bodyB && bodyB.CanMove(axis);
            if (!moveA && !moveB)
            {
                return;
            }
            float share = Math.Min(ox, oy) / ((moveA ? 1 : 0) + (moveB ? 1 : 0));
            float side = axis == 0 ? a.min.x + a.max.x - b.min.x - b.max.x : a.min.y + a.max.y - b.min.y - b.max.y;
            float sign = side >= 0 ? 1 : -1;
            if (moveA)
            {
                Shift(bodyA, axis, sign * share);
            }
            if (moveB)
            {
                Shift(bodyB, axis, -sign * share);
            }
        }

        static void Shift(Rigidbody2D body, int axis, float by)
        {
            Vector2 step = axis == 0 ? new Vector2(by, 0) : new Vector2(0, by);
            body.transform.position += (Vector3)step;
            float v = axis == 0 ? body.velocity.x : body.velocity.y;
            if (v * by < 0)
            {
                body.velocity = axis == 0 ? new Vector2(0, body.velocity.y) : new Vector2(body.velocity.x, 0);
            }
        }

        static void Deliver(Collider2D to, string message, object argument)
        {
            GameObject obj = to.gameObject;
            if (!obj.destroyed && obj.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
                {
                    EngineLoop.Send(behaviour, message, argument);
                }
            }
        }
    }
}
