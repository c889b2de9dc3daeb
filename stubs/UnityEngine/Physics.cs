// Stand-in for the Unity engine: axis-aligned box colliders, rays, triggers and the navigation agent,
// written from the scripts' calls. There is no rigid-body solver. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box around the object's position plus center.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 min => transform.position + center - size * 0.5f;
        internal Vector3 max => transform.position + center + size * 0.5f;
    }

    public class CharacterController : Collider
    {
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1;

        public Vector3 velocity { get; private set; }

        public void AddForce(Vector3 force, ForceMode mode) =>
            velocity += force * ((mode == ForceMode.Impulse ? 1 : Time.deltaTime) / mass);
    }

    /// <summary>Holds the connected body only: nothing pulls it along.</summary>
    public class FixedJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;
        internal Vector3? target;

        /// <summary>The agent stands still until a destination is set.</summary>
        public Vector3 destination
        {
            get => target ?? transform.position;
            set => target = value;
        }
    }

    public struct Ray
    {
        internal Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction);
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
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Active => Host.All<Collider>().Where(c => c.gameObject.activeInHierarchy);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);

        /// <summary>
        /// The nearest active collider on the layers of the mask that the ray meets within
        /// maxDistance; a collider the ray starts inside is skipped.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo,
            float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            direction *= 1 / direction.magnitude;
            foreach (var collider in Active.Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                var distance = Entry(collider, origin, direction);
                if (distance > 0 && distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
                    hitInfo = new RaycastHit { point = origin + direction * distance, distance = distance, collider = collider };
            }

            return hitInfo.collider != null;
        }

        /// <summary>How far along the ray it enters the box; zero or less when it starts inside or misses.</summary>
        static float Entry(Collider box, Vector3 origin, Vector3 direction)
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            Vector3 min = box.min, max = box.max;
            for (var axis = 0; axis < 3; axis++)
            {
                if (direction[axis] == 0)
                {
                    if (origin[axis] < min[axis] || origin[axis] > max[axis]) return -1;
                    continue;
                }

                var a = (min[axis] - origin[axis]) / direction[axis];
                var b = (max[axis] - origin[axis]) / direction[axis];
                enter = Math.Max(enter, Math.Min(a, b));
                exit = Math.Min(exit, Math.Max(a, b));
            }

            return enter <= exit ? enter : -1;
        }

        /// <summary>The active colliders whose box comes within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Active.Where(c =>
        {
            Vector3 min = c.min, max = c.max;
            var nearest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y),
                Math.Clamp(position.z, min.z, max.z));
            return Vector3.Distance(nearest, position) <= radius;
        }).ToArray();

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
            for (var axis = 0; axis < 3; axis++)
                if (aMin[axis] > bMax[axis] || bMin[axis] > aMax[axis]) return false;
            return true;
        }

        /// <summary>Moves the agents, then sends OnTriggerEnter for each overlap that has just begun.</summary>
        internal static void Step()
        {
            foreach (var agent in Host.All<NavMeshAgent>())
            {
                if (!agent.isActiveAndEnabled || agent.target == null) continue;
                var way = agent.target.Value - agent.transform.position;
                var step = agent.speed * Time.deltaTime;
                agent.transform.position += way.magnitude <= step ? way : way * (step / way.magnitude);
            }

            var now = new HashSet<(Collider, Collider)>();
            foreach (var trigger in Active.Where(c => c.isTrigger).ToList())
            foreach (var other in Active.Where(c => c.gameObject != trigger.gameObject && Overlap(trigger, c)))
            {
                now.Add((trigger, other));
                if (!touching.Contains((trigger, other)) && trigger.gameObject.activeInHierarchy)
                    Host.Send(trigger.gameObject, "OnTriggerEnter", other);
            }

            touching = now;
        }
    }
}
