// Stand-in for the Unity engine's 2D physics (Physics2D, Collider2D, Rigidbody2D, RaycastHit2D): every
// active collider is a box of its position ± localScale / 2. Simulate applies gravity to bodies and
// sends OnTriggerEnter2D to both objects when two boxes begin to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        internal bool Overlaps(Collider2D other)
        {
            var distance = transform.position - other.transform.position;
            var reach = (transform.localScale + other.transform.localScale) * 0.5f;
            return Math.Abs(distance.x) < reach.x && Math.Abs(distance.y) < reach.y;
        }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public Vector3 velocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector3 normal;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// The nearest box in the layer mask that the ray enters within distance; a box holding the
        /// origin is not hit.
        /// </summary>
        public static RaycastHit2D Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            direction = direction.normalized;
            var nearest = new RaycastHit2D();
            foreach (var collider in Object.FindObjectsOfType<Collider2D>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                var center = collider.transform.position;
                var half = collider.transform.localScale * 0.5f;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                var normal = Vector3.zero;
                for (int axis = 0; axis < 2; axis++)
                {
                    float near = (center[axis] - half[axis] - origin[axis]) / direction[axis];
                    float far = (center[axis] + half[axis] - origin[axis]) / direction[axis];
                    if (near > far)
                    {
                        (near, far) = (far, near);
                    }
                    if (near > enter)
                    {
                        enter = near;
                        normal = axis == 0 ? new Vector3(-Math.Sign(direction.x), 0) : new Vector3(0, -Math.Sign(direction.y));
                    }
                    exit = Math.Min(exit, far);
                }
                // Unity by default reports a collider that contains the origin, at distance zero.
                if (enter >= 0 && enter <= exit && enter <= distance)
                {
                    distance = enter;
                    nearest = new RaycastHit2D { collider = collider, normal = normal };
                }
            }
            return nearest;
        }

        public static void Simulate(float step)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.velocity += gravity * (body.gravityScale * step);
                body.transform.position += body.velocity * step;
            }
            var colliders = Object.FindObjectsOfType<Collider2D>();
            foreach (var a in colliders)
            {
                foreach (var b in colliders)
                {
                    if (a == b || !a.Overlaps(b))
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        // Sent for any overlapping pair, with no collision response; Unity sends
                        // OnTriggerEnter2D only when one collider is a trigger and a Rigidbody2D
                        // is involved, and otherwise pushes bodies apart.
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    }
                }
            }
        }
    }
}
