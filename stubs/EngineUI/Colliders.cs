// Stands in for the engine's colliders, rigidbodies and joints: plain data the physics stand-in reads.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    // An axis-aligned box in world space; the object's rotation is ignored.
    public class BoxCollider : Collider
    {
        public Vector3 center = new Vector3(0f, 0f, 0f);
        public Vector3 size = new Vector3(1f, 1f, 1f);

        private void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 position = transform.position;
            Vector3 middle = new Vector3(position.x + scale.x * center.x, position.y + scale.y * center.y, position.z + scale.z * center.z);
            Vector3 extents = new Vector3(Math.Abs(scale.x) * size.x / 2f, Math.Abs(scale.y) * size.y / 2f, Math.Abs(scale.z) * size.z / 2f);
            min = middle - extents;
            max = middle + extents;
        }

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 min, max, otherMin, otherMax;
            Bounds(out min, out max);
            other.Bounds(out otherMin, out otherMax);
            return min.x < otherMax.x && otherMin.x < max.x && min.y < otherMax.y && otherMin.y < max.y && min.z < otherMax.z && otherMin.z < max.z;
        }

        // The distance along the ray to where it enters the box; a ray starting inside does not hit it.
        internal bool Intersect(Ray ray, out float distance)
        {
            Vector3 low, high;
            Bounds(out low, out high);
            float[] min = Axes(low), max = Axes(high), origins = Axes(ray.origin), directions = Axes(ray.direction);
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = origins[axis];
                float direction = directions[axis];
                if (direction == 0f)
                {
                    if (origin < min[axis] || origin > max[axis])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float first = (min[axis] - origin) / direction;
                float second = (max[axis] - origin) / direction;
                near = Math.Max(near, Math.Min(first, second));
                far = Math.Min(far, Math.Max(first, second));
            }
            distance = near;
            return near <= far && near >= 0f;
        }

        private static float[] Axes(Vector3 vector)
        {
            return new float[] { vector.x, vector.y, vector.z };
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = FreezeRotationX | FreezeRotationY | FreezeRotationZ
    }

    // Keeps its settings; nothing is simulated.
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float drag;
        public RigidbodyConstraints constraints;
    }

    // Each frame the physics stand-in puts the connected body (unless it is kinematic) at the joint's position.
    public class Joint : Component
    {
        public Rigidbody connectedBody;
    }

    public class FixedJoint : Joint
    {
    }
}
