// Stand-in for the Unity engine: colliders with axis-aligned world bounds, Rigidbody, Collision and raycasts.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size / 2;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x
                && min.y <= other.max.y && max.y >= other.min.y
                && min.z <= other.max.z && max.z >= other.min.z;
        }

        public Vector3 ClosestPoint(Vector3 point)
        {
            return new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        protected abstract Vector3 LocalCenter { get; }
        protected abstract Vector3 LocalSize { get; }

        // The axis-aligned world box around the scaled collider turned by its object's rotation.
        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                var absScale = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z));
                Vector3 local = Vector3.Scale(absScale, LocalSize);
                Quaternion q = transform.rotation;
                Vector3 size = Abs(q * new Vector3(local.x, 0, 0)) + Abs(q * new Vector3(0, local.y, 0)) + Abs(q * new Vector3(0, 0, local.z));
                return new Bounds(transform.position + q * Vector3.Scale(scale, LocalCenter), size);
            }
        }

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalSize => size;
    }

    // Its height lies along x, y or z as direction is 0, 1 or 2.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;

        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalSize
        {
            get
            {
                float d = 2 * radius;
                float h = Math.Max(height, d);
                return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
            }
        }
    }

    /// <summary>
    /// Only velocity moves this body, in the loop's physics step; unlike Unity's Rigidbody there is
    /// no gravity, mass, drag or collision response, and angularVelocity turns nothing.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Collision
    {
        public Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };

        public static int NameToLayer(string layerName)
        {
            // Only "Default" is known here and any other name gives -1; Unity also maps its other
            // built-in layers, such as "UI", and the project's named layers to their indices.
            return layerName == "Default" ? 0 : -1;
        }
    }

    public static class Physics
    {
        // The nearest collider bounds on the mask that the ray enters within maxDistance; a collider
        // holding the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 d = direction.normalized;
            foreach (Collider c in PlayerLoop.Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // The ray is tested against this world box, so a rotated box or a capsule is hit
                // anywhere within its bounds; Unity tests the collider's own shape.
                Bounds b = c.bounds;
                float enter = 0;
                float exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Axis(origin, axis);
                    float v = Axis(d, axis);
                    float low = Axis(b.min, axis);
                    float high = Axis(b.max, axis);
                    if (Math.Abs(v) < 1e-8f)
                    {
                        if (o < low || o > high)
                        {
                            exit = -1;
                        }
                        continue;
                    }
                    float t1 = (low - o) / v;
                    float t2 = (high - o) / v;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > 0 && enter <= exit && enter <= maxDistance && enter < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { point = origin + d * enter, distance = enter, collider = c };
                }
            }
            bool hit = hitInfo.collider != null;
            if (!hit)
            {
                hitInfo = default;
            }
            return hit;
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }
}
