// Stand-in for Unity's engine: position, scale and parent of an object, without rotation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get
            {
                return parentTransform is null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            }
            set
            {
                localPosition = parentTransform is null ? value : Divide(value - parentTransform.position, parentTransform.lossyScale);
            }
        }

        /// <summary>
        /// Setting the parent keeps the world position and scale, as SetParent does.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// Nothing stops a transform becoming its own parent or a child of one of its descendants,
        /// which Unity refuses. Here that makes a loop through which position and lossyScale
        /// recurse without end.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Vector3 worldScale = lossyScale;
            Detach();
            parentTransform = parent;
            if (!(parent is null))
            {
                parent.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = parent is null ? worldScale : Divide(worldScale, parent.lossyScale);
            }
        }

        /// <summary>
        /// True for this transform and for every one below it.
        /// </summary>
        public bool IsChildOf(Transform parent)
        {
            for (Transform current = this; !(current is null); current = current.parentTransform)
            {
                if (ReferenceEquals(current, parent))
                {
                    return true;
                }
            }
            return false;
        }

        internal void Detach()
        {
            if (!(parentTransform is null))
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }
    }
}
