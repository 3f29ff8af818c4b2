// Stand-in of the Unity engine (not Unity): the transform hierarchy. World position is the parent's
// position plus the parent's scale times the local position; rotation is kept as angles and does not
// move children.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
            set
            {
                if (parentTransform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scale = parentTransform.lossyScale, offset = value - parentTransform.position;
                localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        static float Divide(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : new Quaternion(parentTransform.rotation.angles + localRotation.angles); }
            set { localRotation = parentTransform == null ? value : new Quaternion(value.angles - parentTransform.rotation.angles); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 right
        {
            // Only the z angle is used, unlike Unity, where right and up follow the whole
            // rotation.
            get { float z = rotation.angles.z * Mathf.Deg2Rad; return new Vector3(Mathf.Cos(z), Mathf.Sin(z), 0); }
        }

        public Vector3 up
        {
            get { float z = rotation.angles.z * Mathf.Deg2Rad; return new Vector3(-Mathf.Sin(z), Mathf.Cos(z), 0); }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = new Quaternion(localRotation.angles + eulers);
        }

        public void Rotate(float x, float y, float z)
        {
            Rotate(new Vector3(x, y, z));
        }

        /// <summary>Turns the position about the point around the axis, and the angles with it.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = System.Numerics.Quaternion.CreateFromAxisAngle(
                System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(axis.x, axis.y, axis.z)), angle * Mathf.Deg2Rad);
            Vector3 offset = position - point;
            var moved = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(offset.x, offset.y, offset.z), turn);
            position = point + new Vector3(moved.X, moved.Y, moved.Z);
            rotation = new Quaternion(rotation.angles + axis.normalized * angle);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A direct child by name.</summary>
        public Transform FindChild(string name)
        {
            return children.Find(c => c.name == name);
        }

        public Transform Find(string name)
        {
            // Only a direct child with exactly this name is found, unlike Unity, where Find also
            // takes a slash-separated path through descendants.
            return FindChild(name);
        }

        internal override Component CopyState()
        {
            var copy = (Transform)base.CopyState();
            copy.children = new List<Transform>();
            copy.parentTransform = null;
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Rect rect
        {
            // The rect is always centred on the transform, unlike Unity, where its corner depends
            // on the pivot.
            get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); }
        }
    }
}
