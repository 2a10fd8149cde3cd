// Stand-in for the engine's physics and navigation, run in the frame loop's physics step: bodies with
// gravity and drag, axis-aligned box colliders with trigger and collision messages, ground support,
// ray and sphere queries, and agents that walk straight to their destination. No rotation
// dynamics, friction or collision response beyond ground support.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has Acceleration and VelocityChange modes; this stub has only Force and Impulse.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f, drag;
        public bool useGravity = true;

        /// <summary>A force acts for one physics step; an impulse changes the velocity at once.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);

        public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
        public void AddRelativeForce(float x, float y, float z) => AddRelativeForce(new Vector3(x, y, z));

        /// <summary>Pushes away from the point, weaker with distance, nothing beyond the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = transform.position - (explosionPosition + Vector3.down * upwardsModifier);
            float distance = away.magnitude;
            if (distance > explosionRadius) return;
            AddForce(away.normalized * explosionForce * (1 - distance / explosionRadius), mode);
        }
    }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        internal abstract Vector3 halfSize { get; }
        internal Vector3 min => transform.position - halfSize;
        internal Vector3 max => transform.position + halfSize;
    }

    /// <summary>An axis-aligned box: size times the transform's scale, centred on its position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Unity's box collider has a center offset and turns with its transform; this box has no
        /// offset and stays on the world axes whatever the rotation.
        /// </summary>
        internal override Vector3 halfSize
        {
            get
            {
                Vector3 s = Vector3.Scale(size, transform.localScale) / 2f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        const float gravity = -9.81f;
        static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// With no mask given, this stub hits every layer, whereas Unity's default mask leaves out
        /// the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity, -1);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest collider along the ray within maxDistance whose layer is in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            bool found = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0 || !RayEntersBox(origin, direction, collider, out float distance)) continue;
                if (distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = origin + direction * distance, distance = distance, collider = collider };
                }
            }
            return found;
        }

        /// <summary>Where a ray from outside enters the box; a ray that starts inside misses.</summary>
        static bool RayEntersBox(Vector3 origin, Vector3 direction, Collider box, out float entry)
        {
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            Vector3 lo = box.min, hi = box.max;
            float[] min = { lo.x, lo.y, lo.z }, max = { hi.x, hi.y, hi.z };
            entry = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                entry = Math.Max(entry, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return entry >= 0 && entry <= exit;
        }

        /// <summary>The colliders that touch the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Object.FindObjectsOfType<Collider>().Where(c =>
            {
                Vector3 lo = c.min, hi = c.max;
                var closest = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position, h = a.halfSize + b.halfSize;
            return Math.Abs(d.x) < h.x && Math.Abs(d.y) < h.y && Math.Abs(d.z) < h.z;
        }

        /// <summary>One physics step: agents, bodies, contact messages, ground support.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var agent in Object.FindObjectsOfType<AI.NavMeshAgent>().Where(a => a.enabled)) agent.Move(dt);

            var bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (var body in bodies)
            {
                if (body.useGravity) body.velocity.y += gravity * dt;
                body.velocity *= Math.Max(0f, 1f - body.drag * dt);
                body.transform.position += body.velocity * dt;
            }

            var colliders = Object.FindObjectsOfType<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    if (Overlap(colliders[i], colliders[j])) now.Add((colliders[i], colliders[j]));
                }
            }
            foreach (var (a, b) in now.Where(pair => !overlapping.Contains(pair)))
            {
                // Here trigger messages pass between any two colliders, while Unity sends them
                // only when one side has a Rigidbody.
                if (a.isTrigger || b.isTrigger) Exchange("OnTriggerEnter", a, b, b, a);
                else if (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
                    Exchange("OnCollisionEnter", a, b, new Collision { collider = b }, new Collision { collider = a });
            }
            // a pair whose object was destroyed or hidden just drops out
            foreach (var (a, b) in overlapping.Where(pair => !now.Contains(pair)))
            {
                // Only triggers get an exit message in this stub; Unity also sends OnCollisionExit
                // and the Stay messages every step, which are never sent here.
                if ((a.isTrigger || b.isTrigger) && Present(a) && Present(b)) Exchange("OnTriggerExit", a, b, b, a);
            }
            overlapping = now;

            // solid colliders without a body hold up the bodies that rest on them
            var grounds = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null && Present(c)).ToList();
            foreach (var body in bodies)
            {
                var own = body.GetComponent<Collider>();
                if (own != null && !own.isTrigger)
                {
                    foreach (var ground in grounds.Where(c => Overlap(own, c)))
                    {
                        float top = ground.max.y;
                        if (body.transform.position.y < top) continue;
                        body.transform.position += Vector3.up * (top + own.halfSize.y - body.transform.position.y);
                        if (body.velocity.y < 0) body.velocity.y = 0;
                    }
                }
                if (body.velocity.magnitude < 0.01f) body.velocity = Vector3.zero;
            }
        }

        static bool Present(Collider c) => c != null && c.gameObject.activeInHierarchy;

        /// <summary>Each side's object gets the message with what it met.</summary>
        static void Exchange(string message, Collider a, Collider b, object toA, object toB)
        {
            foreach (var component in a.gameObject.components.ToList()) Engine.Send(component, message, toA);
            foreach (var component in b.gameObject.components.ToList()) Engine.Send(component, message, toB);
        }

        internal static void Clear() => overlapping.Clear();
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its transform straight towards the destination on x and z at speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        /// <summary>
        /// This stub never reads it, so the agent does not turn to face its way as a Unity agent
        /// with this set does.
        /// </summary>
        public bool updateRotation = true;
        [NonSerialized] Vector3 target;
        [NonSerialized] bool hasDestination;

        public Vector3 destination
        {
            get => hasDestination ? target : transform.position;
            set { target = value; hasDestination = true; }
        }

        internal void Move(float dt)
        {
            if (!hasDestination || !gameObject.activeInHierarchy) return;
            Vector3 offset = target - transform.position;
            offset.y = 0;
            float step = speed * dt;
            transform.position += offset.magnitude <= step ? offset : offset.normalized * step;
        }
    }
}
