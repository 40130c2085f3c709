// Stands in for the engine's physics queries and per-frame physics: rays against axis-aligned boxes, joints, triggers.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        /// <summary>
        /// Unity's Ray normalizes the direction; this stub keeps it as given.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only these names are known until AddLayer adds more; Unity also knows its other built-in
        /// layers, such as Water and UI.
        /// </summary>
        private static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Ignore Raycast", 2 }, { "Player", 8 } };

        public int value;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.value = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }

        // Host: names a layer, as the project settings would.
        public static void AddLayer(string name, int index)
        {
            layers[name] = index;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Overlapping pairs, at least one of them a trigger, as of the last frame.
        private static List<KeyValuePair<BoxCollider, BoxCollider>> touching = new List<KeyValuePair<BoxCollider, BoxCollider>>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        // The nearest box in front of the ray's origin, within maxDistance, on a layer in layerMask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            // Only enabled BoxColliders are tested; Unity tests colliders of every shape.
            foreach (BoxCollider box in ActiveBoxes())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (box.Intersect(ray, out distance) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    hitInfo.distance = distance;
                    hitInfo.collider = box;
                    hitInfo.point = ray.origin + ray.direction * distance;
                }
            }
            return hit;
        }

        // Called by the frame loop first thing in a frame.
        internal static void StepFrame()
        {
            foreach (Joint joint in Object.FindObjectsOfType<Joint>())
            {
                // The connected body is only moved onto the joint's position; Unity's joints
                // simulate forces and limits instead.
                if (joint.connectedBody != null && !joint.connectedBody.isKinematic)
                {
                    joint.connectedBody.transform.position = joint.transform.position;
                }
            }

            List<BoxCollider> boxes = ActiveBoxes();
            List<KeyValuePair<BoxCollider, BoxCollider>> now = new List<KeyValuePair<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Unlike Unity, a pair here needs no Rigidbody on either side, and no
                    // OnTriggerStay is sent.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject && boxes[i].Overlaps(boxes[j]))
                    {
                        now.Add(new KeyValuePair<BoxCollider, BoxCollider>(boxes[i], boxes[j]));
                    }
                }
            }

            List<KeyValuePair<BoxCollider, BoxCollider>> before = touching;
            touching = now;
            foreach (KeyValuePair<BoxCollider, BoxCollider> pair in before)
            {
                if (!Contains(now, pair))
                {
                    Send(pair, "OnTriggerExit");
                }
            }
            foreach (KeyValuePair<BoxCollider, BoxCollider> pair in now)
            {
                if (!Contains(before, pair))
                {
                    Send(pair, "OnTriggerEnter");
                }
            }
        }

        private static List<BoxCollider> ActiveBoxes()
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (box.enabled)
                {
                    boxes.Add(box);
                }
            }
            return boxes;
        }

        private static bool Contains(List<KeyValuePair<BoxCollider, BoxCollider>> pairs, KeyValuePair<BoxCollider, BoxCollider> pair)
        {
            foreach (KeyValuePair<BoxCollider, BoxCollider> other in pairs)
            {
                if ((ReferenceEquals(other.Key, pair.Key) && ReferenceEquals(other.Value, pair.Value)) || (ReferenceEquals(other.Key, pair.Value) && ReferenceEquals(other.Value, pair.Key)))
                {
                    return true;
                }
            }
            return false;
        }

        // Both sides hear of the other, each while it is still alive and active.
        private static void Send(KeyValuePair<BoxCollider, BoxCollider> pair, string message)
        {
            if (pair.Key != null && pair.Key.gameObject.activeInHierarchy)
            {
                pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
            }
            if (pair.Value != null && pair.Value.gameObject.activeInHierarchy)
            {
                pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
