// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, positions, scales and rotations as angles.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;
        Vector3 scale = Vector3.one;
        Vector3 angles;

        public Transform parent { get { return parentTransform; } }

        public Transform root
        {
            get
            {
                Transform top = this;
                while (top.parentTransform != null) top = top.parentTransform;
                return top;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public int GetSiblingIndex()
        {
            if (parentTransform != null) return parentTransform.children.IndexOf(this);
            int index = 0;
            foreach (GameObject other in EngineHost.SceneObjects())
            {
                if (other.transform == this) return index;
                if (other.transform.parentTransform == null) index++;
            }
            return 0;
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place here; Unity reorders root objects within the scene.
            if (parentTransform == null) return;
            List<Transform> siblings = parentTransform.children;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        // Keeps the world position, scale and angles, or (worldPositionStays false) the local ones.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform) return;
            Vector3 worldPosition = position, worldScale = lossyScale, worldAngles = eulerAngles;
            bool wasRunning = EngineHost.Running(gameObject);
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                scale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                eulerAngles = worldAngles;
            }
            EngineHost.RunningChanged(gameObject, wasRunning);
        }

        static float Divide(float value, float by) { return by == 0f ? 0f : value / by; }

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        // world = parent's position + parent's scale × local (rotations are not composed).
        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local); }
            set
            {
                if (parentTransform == null) { local = value; return; }
                Vector3 offset = value - parentTransform.position, parentScale = parentTransform.lossyScale;
                local = new Vector3(Divide(offset.x, parentScale.x), Divide(offset.y, parentScale.y), Divide(offset.z, parentScale.z));
            }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        public Vector3 localEulerAngles
        {
            get { return angles; }
            set { angles = Quaternion.Normalized(value); }
        }

        public Vector3 eulerAngles
        {
            // World angles are the parent's and own Euler angles added per axis; Unity composes
            // the rotations, which agrees with this only when a single axis turns.
            get { return parentTransform == null ? angles : Quaternion.Normalized(parentTransform.eulerAngles + angles); }
            set { angles = Quaternion.Normalized(parentTransform == null ? value : value - parentTransform.eulerAngles); }
        }

        public Quaternion localRotation
        {
            // Write-only here; Unity's localRotation can also be read.
            set { localEulerAngles = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// The angles are added per axis; Unity's Rotate composes the turn with the current
        /// rotation in local space.
        /// </summary>
        public void Rotate(Vector3 eulers) { localEulerAngles = angles + eulers; }

        // Turns the position about the axis through the point, and adds the turn to the angles.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float length = axis.magnitude;
            if (length == 0f) return;
            Vector3 k = axis / length, v = position - point;
            float radians = angle * Mathf.PI / 180f, cos = Mathf.Cos(radians), sin = Mathf.Sin(radians);
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            position = point + v * cos + cross * sin + k * (dot * (1f - cos));
            eulerAngles = eulerAngles + k * angle;
        }

        internal virtual void CopyTo(Transform copy)
        {
            copy.local = local;
            copy.scale = scale;
            copy.angles = angles;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 pivot { get; set; }

        public RectTransform() { pivot = new Vector2(0.5f, 0.5f); }

        // The local x and y.
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyTo(Transform copy)
        {
            base.CopyTo(copy);
            RectTransform rect = (RectTransform)copy;
            rect.sizeDelta = sizeDelta;
            rect.pivot = pivot;
        }
    }
}
