// Stand-in for the Unity engine: Transform, the hierarchy with local and world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        Transform parentTransform;
        Quaternion localRotationValue = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Quaternion localRotation
        {
            get => localRotationValue;
            set => localRotationValue = Identified(value);
        }

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException; Unity throws
            // its own exception saying the transform child is out of bounds.
            return children[index];
        }

        // Keeps the world position, rotation and scale, as Unity does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Attach(newParent);
            position = worldPosition;
            rotation = worldRotation;
            Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
            localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            gameObject.WakeUp();
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * Identified(value);
        }

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers, Space.Self);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 forward = worldPosition - position;
            if (forward != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(forward);
            }
        }

        // new Quaternion() is all zero and acts as the identity.
        static Quaternion Identified(Quaternion q)
        {
            return q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0 ? Quaternion.identity : q;
        }

        static float Divide(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }
    }

    /// <summary>
    /// Adds nothing to Transform here; Unity's RectTransform also holds anchors, pivot, size and
    /// its rect.
    /// </summary>
    public class RectTransform : Transform
    {
    }
}
