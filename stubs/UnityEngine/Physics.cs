// Stands in for Unity's physics: rigidbodies, axis-aligned box colliders, rays and triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// A box that stays aligned with the world's axes, scaled by its object's scale.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min { get { return Middle - Half; } }
        internal Vector3 max { get { return Middle + Half; } }
        Vector3 Middle { get { return transform.position + Vector3.Scale(transform.lossyScale, center); } }
        Vector3 Half { get { Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static BoxCollider[] Boxes(int layerMask)
        {
            return Engine.Components().OfType<BoxCollider>().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0).ToArray();
        }

        /// <summary>
        /// The nearest box in the mask that the ray enters within maxDistance; boxes that hold
        /// the origin are not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (BoxCollider box in Boxes(layerMask))
            {
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (d[axis] == 0)
                    {
                        if (origin[axis] < box.min[axis] || origin[axis] > box.max[axis])
                        {
                            exit = float.NegativeInfinity;
                        }
                        continue;
                    }
                    float t1 = (box.min[axis] - origin[axis]) / d[axis], t2 = (box.max[axis] - origin[axis]) / d[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = origin + d * enter, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// The boxes in the mask that the sphere touches, in scene order.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Boxes(layerMask).Where(b =>
            {
                Vector3 closest = new Vector3(Math.Clamp(position.x, b.min.x, b.max.x), Math.Clamp(position.y, b.min.y, b.max.y), Math.Clamp(position.z, b.min.z, b.max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        /// <summary>
        /// Moves the rigidbodies, then sends the trigger messages to both objects of each pair
        /// of overlapping boxes of which one is a trigger.
        /// </summary>
        internal static void Step()
        {
            // No gravity and no collision response: bodies move by velocity alone. In Unity,
            // rigidbodies fall under gravity by default and are kept out of solid colliders.
            foreach (Rigidbody body in Engine.Components().OfType<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
                body.velocity *= Math.Max(0, 1 - body.drag * Time.deltaTime);
            }
            BoxCollider[] boxes = Boxes(~0);
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Any overlapping pair with a trigger gets the messages here, where Unity
                    // sends trigger messages only when at least one of the two has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && Enumerable.Range(0, 3).All(k => a.min[k] < b.max[k] && b.min[k] < a.max[k]))
                    {
                        now.Add((a, b));
                        Tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
                    }
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in touching.Where(p => !now.Contains(p) && p.Item1 != null && p.Item2 != null))
            {
                Tell(a, b, "OnTriggerExit");
            }
            touching = now;
        }

        static void Tell(Collider a, Collider b, string message)
        {
            Engine.SendAll(a.gameObject, message, b);
            Engine.SendAll(b.gameObject, message, a);
        }
    }
}
