// Stand-in for the Unity engine: colliders, rigidbodies and physics queries. There is no
// collision detection: the host's part sends the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// There are only two modes here, while Unity's ForceMode also has Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>The world-space box the queries test against.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal virtual bool IsSphere(out Vector3 c, out float r) { c = Vector3.zero; r = 0; return false; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        /// <summary>
        /// The box and sphere ignore the transform's rotation and scale, while Unity's colliders
        /// turn and scale with it.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), size);
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2);
        internal override bool IsSphere(out Vector3 c, out float r) { c = transform.TransformPoint(center); r = radius; return true; }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        /// <summary>
        /// Queries treat this capsule as its bounding box, while Unity tests the rounded capsule
        /// shape.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2));
    }
    public class MeshCollider : Collider { public bool convex; }

    /// <summary>A capsule that Move walks and that stops on a collider below.</summary>
    public class CharacterController : CapsuleCollider
    {
        public bool isGrounded { get; private set; }
        public CharacterController() { height = 2; }
        /// <summary>
        /// Unlike Unity's Move, nothing blocks sideways motion here: walls are passed through, and
        /// only a collider below stops the fall.
        /// </summary>
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = false;
            Vector3 c = transform.TransformPoint(center);
            float half = Math.Max(height / 2, radius);
            var others = Physics.Colliders(-1).Where(o => o != this && !o.isTrigger && o.transform.root != transform.root);
            if (motion.y <= 0 && Physics.Cast(c + Vector3.up * Math.Max(0, -motion.y), Vector3.down, half + Math.Max(0, -motion.y) + 0.02f, others, out RaycastHit hit))
            {
                float bottom = c.y - half;
                if (bottom <= hit.point.y + 0.02f)
                {
                    transform.position += Vector3.up * (hit.point.y - bottom);
                    isGrounded = true;
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
            }
        }
        /// <summary>
        /// The position is ignored, so no torque results, unlike Unity, which also spins the body
        /// by the offset.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
        /// <summary>Pushes away from the centre, fading to nothing at the radius (0 means no fade).</summary>
        public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 d = transform.position - from;
            float dist = d.magnitude;
            if (radius > 0 && dist > radius) return;
            float f = radius > 0 ? force * (1 - dist / radius) : force;
            AddForce((dist > 1e-5f ? d / dist : Vector3.up) * f, mode);
        }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
    }

    public class Collision
    {
        public Collider collider { get; }
        public Collision(Collider collider) { this.collider = collider; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4, AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Mesh colliders are left out, so queries never hit them, while Unity raycasts do hit mesh
        /// colliders.
        /// </summary>
        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            EngineHost.objects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !(c is MeshCollider));

        /// <summary>
        /// angularVelocity is never applied, so bodies never rotate, unlike Unity's physics step.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            foreach (AI.NavMeshAgent agent in Object.FindObjectsOfType<AI.NavMeshAgent>()) agent.Walk(dt);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        /// <summary>The nearest enabled collider in the mask along the ray; a shape the ray starts in is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, direction, maxDistance, Colliders(layerMask), out hitInfo);

        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, IEnumerable<Collider> colliders, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in colliders)
            {
                float t; Vector3 n;
                if (!(c.IsSphere(out Vector3 sc, out float r) ? HitSphere(origin, d, sc, r, out t, out n) : HitBox(origin, d, c.bounds, out t, out n))) continue;
                if (t > best) continue;
                best = t; found = true;
                hitInfo = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
            }
            return found;
        }

        static bool HitSphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.up;
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
            if (cc <= 0) return false;
            float disc = b * b - cc;
            if (disc < 0 || b > 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            n = (o + d * t - c).normalized;
            return true;
        }

        static bool HitBox(Vector3 o, Vector3 d, Bounds b, out float t, out Vector3 n)
        {
            t = 0; n = Vector3.up;
            if (b.Contains(o)) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
            int axis = 0; float sign = 1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (os[i] < mins[i] || os[i] > maxs[i]) return false; continue; }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                float s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0) return false;
            t = tmin;
            n = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
            return true;
        }

        /// <summary>Every enabled collider in the mask that the sphere touches.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Colliders(layerMask).Where(c =>
            {
                if (c.IsSphere(out Vector3 sc, out float r)) return Vector3.Distance(sc, position) <= r + radius;
                Bounds b = c.bounds;
                Vector3 q = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
                return Vector3.Distance(q, position) <= radius;
            }).ToArray();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignored.Add((a, b)); else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }
        public static bool GetIgnoreCollision(Collider a, Collider b) => ignored.Contains((a, b)) || ignored.Contains((b, a));
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight to its destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination { get; private set; }
        bool hasPath;
        /// <summary>
        /// This always succeeds, while Unity's SetDestination returns false when the path request
        /// fails.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; isStopped = false; return true; }
        public void Stop() => isStopped = true;
        internal void Walk(float dt)
        {
            if (hasPath && !isStopped && enabled) transform.position = Vector3.MoveTowards(transform.position, destination, speed * dt);
        }
    }
}
