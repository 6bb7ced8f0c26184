// Stand-in for the Unity engine's physics: plain queries over the colliders of the loaded scenes
// by their world bounds (boxes; a sphere or a character controller counts as its bounding box).
// Linecast/Raycast with layer masks; Simulate sends OnTriggerEnter/Stay/Exit for trigger
// overlaps; CharacterController.Move stops at solid colliders. No rigid-body dynamics beyond
// moving a Rigidbody by its velocity and gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct Bounds
    {
        public Vector3 min;
        public Vector3 max;

        public Bounds(Vector3 center, Vector3 size)
        {
            min = center - size * 0.5f;
            max = center + size * 0.5f;
        }

        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }

        public Vector3 ClosestPoint(Vector3 p) { return Vector3.Max(min, Vector3.Min(max, p)); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Vector3 localSize { get { return Vector3.one; } }
        internal virtual Vector3 localCenter { get { return Vector3.zero; } }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 size = Vector3.Scale(localSize, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(localCenter), size);
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        internal bool live { get { return enabled && !m_destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Vector3 localSize { get { return size; } }
        internal override Vector3 localCenter { get { return center; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Vector3 localSize { get { return Vector3.one * radius * 2; } }
        internal override Vector3 localCenter { get { return center; } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }

        internal override Vector3 localSize { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
        internal override Vector3 localCenter { get { return center; } }

        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 step = Vector3.zero;
                step[axis] = motion[axis];
                if (step[axis] == 0) continue;
                transform.position += step;
                Bounds me = bounds;
                Collider hit = Physics.solids(gameObject.layer).FirstOrDefault(c => c != this && c.bounds.Intersects(me));
                if (hit == null) continue;
                Bounds other = hit.bounds;
                Vector3 p = transform.position;
                p[axis] += step[axis] > 0 ? other.min[axis] - me.max[axis] - 1e-4f : other.max[axis] - me.min[axis] + 1e-4f;
                transform.position = p;
                if (axis == 1) flags |= step.y < 0 ? CollisionFlags.Below : CollisionFlags.Above;
                else flags |= CollisionFlags.Sides;
            }
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }

        /// <summary>
        /// Mass is ignored and a fixed step of 0.02 is assumed, so the velocity change is force
        /// times 0.02 (a force of (0, 500, 0) adds 10 upward). Unity's default force mode divides
        /// by the body's mass and scales by the actual fixed time step.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force * 0.02f; }
    }

    public static class Physics
    {
        public static bool autoSimulation { get; set; } = true;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        private static Dictionary<Collider, HashSet<Collider>> s_touching = new Dictionary<Collider, HashSet<Collider>>();

        private static IEnumerable<Collider> colliders()
        {
            return Engine.liveObjects().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.live);
        }

        internal static IEnumerable<Collider> solids(int layer) { return colliders().Where(c => !c.isTrigger && !ignored(layer, c.gameObject.layer)); }

        // the project's layer collision matrix (the host sets it, as Unity's physics settings hold it)
        private static HashSet<int> s_ignore = new HashSet<int>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            foreach (int key in new[] { layer1 * 32 + layer2, layer2 * 32 + layer1 })
            {
                if (ignore) s_ignore.Add(key);
                else s_ignore.Remove(key);
            }
        }

        private static bool ignored(int layer1, int layer2) { return s_ignore.Contains(layer1 * 32 + layer2); }

        /// <summary>
        /// The default mask of -1 includes every layer, unlike Unity, whose default skips the
        /// Ignore Raycast layer.
        /// </summary>
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = -1)
        {
            RaycastHit hit;
            Vector3 d = end - start;
            return Raycast(start, d, out hit, d.magnitude, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            Vector3 dir = direction.normalized;
            foreach (Collider c in colliders())
            {
                // Trigger colliders are always skipped here, unlike Unity, which by default also
                // hits triggers.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t;
                Vector3 normal;
                if (slab(c.bounds, origin, dir, out t, out normal) && t <= maxDistance && t < best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t };
                }
            }
            return best < float.MaxValue;
        }

        private static bool slab(Bounds b, Vector3 o, Vector3 d, out float tHit, out Vector3 normal)
        {
            // tMin starts at 0, so a ray that starts inside a box hits it at distance 0. In Unity,
            // a raycast does not detect a collider that contains its origin.
            float tMin = 0, tMax = float.MaxValue;
            normal = Vector3.zero;
            tHit = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < b.min[i] || o[i] > b.max[i]) return false;
                    continue;
                }
                float t1 = (b.min[i] - o[i]) / d[i];
                float t2 = (b.max[i] - o[i]) / d[i];
                float sign = -1;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; sign = 1; }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = Vector3.zero;
                    normal[i] = sign;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            tHit = tMin;
            return true;
        }

        public static void Simulate(float step)
        {
            // Gravity and velocity are applied to every Rigidbody. This stub has no kinematic or
            // gravity switch, unlike Unity's Rigidbody.
            foreach (Rigidbody rb in Engine.liveObjects().SelectMany(g => g.GetComponents<Rigidbody>()))
            {
                rb.velocity += gravity * step;
                rb.position += rb.velocity * step;
            }
            List<Collider> all = colliders().ToList();
            Dictionary<Collider, HashSet<Collider>> now = new Dictionary<Collider, HashSet<Collider>>();
            foreach (Collider a in all)
            {
                foreach (Collider b in all)
                {
                    // Trigger messages are sent for any overlapping pair where at least one
                    // collider is a trigger. Unity also requires a Rigidbody on one of the two
                    // objects.
                    if (a == b || !(a.isTrigger || b.isTrigger) || ignored(a.gameObject.layer, b.gameObject.layer) || !a.bounds.Intersects(b.bounds)) continue;
                    if (!now.ContainsKey(a)) now[a] = new HashSet<Collider>();
                    now[a].Add(b);
                }
            }
            foreach (KeyValuePair<Collider, HashSet<Collider>> p in now)
            {
                HashSet<Collider> before;
                s_touching.TryGetValue(p.Key, out before);
                foreach (Collider other in p.Value)
                {
                    bool stay = before != null && before.Contains(other);
                    message(p.Key, stay ? "OnTriggerStay" : "OnTriggerEnter", other);
                }
            }
            foreach (KeyValuePair<Collider, HashSet<Collider>> p in s_touching)
            {
                HashSet<Collider> after;
                now.TryGetValue(p.Key, out after);
                foreach (Collider other in p.Value)
                {
                    if ((after == null || !after.Contains(other)) && !p.Key.m_destroyed && !other.m_destroyed) message(p.Key, "OnTriggerExit", other);
                }
            }
            s_touching = now;
        }

        private static void message(Collider to, string name, Collider other)
        {
            if (to.m_destroyed || other.m_destroyed) return;
            foreach (MonoBehaviour b in to.gameObject.GetComponents<MonoBehaviour>()) Engine.send(b, name, other);
        }
    }
}
