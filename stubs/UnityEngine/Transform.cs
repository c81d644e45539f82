// Stand-in for Unity 4's UnityEngine.Transform: local and world position/rotation/scale, parent, children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get
            {
                if (parentTransform == null)
                {
                    return localPosition;
                }
                return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPosition = Divide(local, parentTransform.lossyScale);
            }
        }

        public Quaternion rotation
        {
            get
            {
                return parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            }
            set
            {
                localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (value == parentTransform)
                {
                    return;
                }
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                Engine.ChangeActive(gameObject, () =>
                {
                    if (parentTransform != null)
                    {
                        parentTransform.children.Remove(this);
                    }
                    parentTransform = value;
                    if (value != null)
                    {
                        value.children.Add(this);
                    }
                });
                position = worldPosition;
                rotation = worldRotation;
                localScale = parentTransform == null ? worldScale : Divide(worldScale, parentTransform.lossyScale);
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        /// <summary>
        /// Looks only at direct children and compares the whole name, so a name such as "a/b" finds
        /// nothing here, unlike Unity, where Find follows a slash-separated path down through the
        /// descendants.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
