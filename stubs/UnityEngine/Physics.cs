// Stand-in for Unity's physics and navigation (no Unity here): every collider is a trigger box
// around its object, rays meet the nearest box they enter, a character controller stays on the
// ground and a navigation agent walks straight to its destination.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>Host-side: the box's size, centred on the object.</summary>
        public Vector3 size = Vector3.one;
        internal Vector3 min => transform.position - size / 2;
        internal Vector3 max => transform.position + size / 2;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static void Clear()
        {
            contacts.Clear();
            ignored.Clear();
        }

        /// <summary>
        /// Sends OnTriggerEnter to both objects of a pair that starts to overlap, then OnTriggerStay
        /// each frame while it still does; the later collider's object is told first.
        /// </summary>
        internal static void Step()
        {
            var cols = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy || ignored.Contains((a, b)) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    var message = contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    Engine.SendAll(b.gameObject, message, a);
                    Engine.SendAll(a.gameObject, message, b);
                }
            contacts = now;
        }

        static bool Overlap(Collider a, Collider b) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;

        /// <summary>The nearest collider that the ray enters within maxDistance; one holding the origin is passed over.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var c in Colliders())
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 o = ray.origin, d = ray.direction, lo = c.min, hi = c.max;
                foreach (var (oa, da, la, ha) in new[] { (o.x, d.x, lo.x, hi.x), (o.y, d.y, lo.y, hi.y), (o.z, d.z, lo.z, hi.z) })
                {
                    if (MathF.Abs(da) < 1e-7f)
                    {
                        if (oa <= la || oa >= ha) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (la - oa) / da, t2 = (ha - oa) / da;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near > 0 && near <= far && near <= maxDistance && (hitInfo.collider is null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider is not null;
        }
    }

    public class CharacterController : Component
    {
        /// <summary>Moves by the motion and keeps the object on the ground, y = 0.</summary>
        public void Move(Vector3 motion)
        {
            var p = transform.position + motion;
            p.y = 0;
            transform.position = p;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 destination;
        bool hasPath, stopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        /// <summary>Walks straight at the destination, facing the way it walks.</summary>
        void Update()
        {
            if (!hasPath || stopped) return;
            var way = destination - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position = destination;
                hasPath = false;
                return;
            }
            transform.LookAt(transform.position + new Vector3(way.x, 0, way.z));
            transform.position += way.normalized * step;
        }
    }
}
