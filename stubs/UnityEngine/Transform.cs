// Stand-in for UnityEngine.Transform and RectTransform: the parent/child hierarchy and its local and world maths.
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
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root => _parent == null ? this : _parent.root;

        public int childCount => Children.Count;

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list here, where
            // Unity throws a UnityException.
            return Children[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == _parent)
            {
                return;
            }
            var position = this.position;
            var rotation = this.rotation;
            // World scale is not kept: with worldPositionStays Unity also changes localScale so
            // the world scale stays the same, while this stub restores only position and rotation
            // and leaves localScale as it was.
            Engine.ChangeHierarchy(gameObject, () =>
            {
                AttachTo(newParent);
                if (worldPositionStays)
                {
                    this.position = position;
                    this.rotation = rotation;
                }
            });
        }

        /// <summary>
        /// Moves the transform under a new parent without any lifecycle message; the caller sends them.
        /// </summary>
        internal void AttachTo(Transform newParent)
        {
            int sceneHandle = root.gameObject._sceneHandle;
            _parent?.Children.Remove(this);
            _parent = newParent;
            newParent?.Children.Add(this);
            gameObject._sceneHandle = sceneHandle;
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            var local = localRotation * Vector3.Scale(localScale, point) + localPosition;
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = _parent == null ? point : _parent.InverseTransformPoint(point);
            var unrotated = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(Divide(unrotated.x, localScale.x), Divide(unrotated.y, localScale.y), Divide(unrotated.z, localScale.z));
        }

        private static float Divide(float value, float scale)
        {
            return scale == 0f ? 0f : value / scale;
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var delta = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * delta;
            }
            else
            {
                rotation = delta * rotation;
            }
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            if (other is RectTransform rect)
            {
                anchorMin = rect.anchorMin;
                anchorMax = rect.anchorMax;
                pivot = rect.pivot;
                sizeDelta = rect.sizeDelta;
            }
        }
    }
}
