// Stand-in of the Unity engine: Transform and RectTransform, with parents, rotation and scale.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// World position, rotation and scale are derived through the parent chain, and SetParent keeps
    /// them fixed while the local values change.
    /// </summary>
    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        internal Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        internal Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent is null ? value
                : Vector3.Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up => rotation * Vector3.up;
        public Transform parent => parentTransform;
        public Transform root => parent is null ? this : parent.root;

        public void SetParent(Transform newParent)
        {
            Host.ChangeActivation(gameObject, () =>
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                Quaternion worldRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = newParent;
                newParent?.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                localScale = newParent is null ? worldScale : Vector3.Divide(worldScale, newParent.lossyScale);
            });
        }

        /// <summary>
        /// Matches a direct child's name only, while Unity's Transform.Find also follows
        /// slash-separated paths.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    public class RectTransform : Transform { }
}
