// Stand-in for Unity's physics and navigation (no Unity here): every collider is a trigger box
// around its object, rays meet the nearest box they enter, a character controller stays on the
// ground and a navigation agent walks straight to its destination, keeping its height.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>Host-side: the box's size and its centre, relative to the object.</summary>
        public Vector3 size = Vector3.one, center;
        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public struct Ray
    {
        internal Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        internal Collider collider;
        internal float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (c is Collider collider) list.Add(collider);
            return list;
        }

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
            var boxes = Colliders().Select(c => (c, lo: c.min, hi: c.max)).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, alo, ahi) = boxes[i];
                    var (b, blo, bhi) = boxes[j];
                    bool overlap = alo.x < bhi.x && blo.x < ahi.x && alo.y < bhi.y && blo.y < ahi.y && alo.z < bhi.z && blo.z < ahi.z;
                    if (!overlap || ignored.Contains((a, b)) || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                    now.Add((a, b));
                    var message = contacts.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    Engine.SendAll(b.gameObject, message, a);
                    Engine.SendAll(a.gameObject, message, b);
                }
            contacts = now;
        }

        /// <summary>The nearest collider that the ray enters within maxDistance; one holding the origin is passed over.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var c in Colliders())
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 lo = c.min, hi = c.max;
                for (int i = 0; i < 3; i++)
                {
                    float o = Axis(ray.origin, i), d = Axis(ray.direction, i);
                    if (MathF.Abs(d) < 1e-7f)
                    {
                        if (o <= Axis(lo, i) || o >= Axis(hi, i)) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (Axis(lo, i) - o) / d, t2 = (Axis(hi, i) - o) / d;
                    near = MathF.Max(near, MathF.Min(t1, t2));
                    far = MathF.Min(far, MathF.Max(t1, t2));
                }
                if (near > 0 && near <= far && near <= maxDistance && (hitInfo.collider is null || near < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = near };
            }
            return hitInfo.collider is not null;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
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
        float speed = 3.5f;
        Vector3 destination;
        bool hasPath, stopped;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasPath = true;
        }

        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        /// <summary>Walks straight at the destination on the ground, at its own height, facing the way it walks.</summary>
        void Update()
        {
            if (!hasPath || stopped) return;
            var way = destination - transform.position;
            way.y = 0;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position += way;
                hasPath = false;
                return;
            }
            transform.LookAt(transform.position + new Vector3(way.x, 0, way.z));
            transform.position += way.normalized * step;
        }
    }
}
