// Stand-in for UnityEngine.Transform (Unity engine): position, rotation and scale in a parent/child hierarchy,
// with the point and direction conversions between local and world space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = NormalizeRotation(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentTr == null ? localPos : parentTr.TransformPoint(localPos); }
            set { localPos = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTr == null ? localRot : parentTr.rotation * localRot; }
            set
            {
                Quaternion world = NormalizeRotation(value);
                localRot = parentTr == null ? world : NormalizeRotation(Inverse(parentTr.rotation) * world);
            }
        }

        public Vector3 lossyScale
        {
            get { return parentTr == null ? localScl : Scale(parentTr.lossyScale, localScl); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Vector3 origin = position;
                Vector3 x = TransformPoint(Vector3.right) - origin;
                Vector3 y = TransformPoint(Vector3.up) - origin;
                Vector3 z = TransformPoint(Vector3.forward) - origin;
                Matrix4x4 m = new Matrix4x4();
                m.m00 = x.x; m.m10 = x.y; m.m20 = x.z;
                m.m01 = y.x; m.m11 = y.y; m.m21 = y.z;
                m.m02 = z.x; m.m12 = z.y; m.m22 = z.z;
                m.m03 = origin.x; m.m13 = origin.y; m.m23 = origin.z;
                m.m33 = 1f;
                return m;
            }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localRot * Scale(localScl, point) + localPos;
            return parentTr == null ? p : parentTr.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTr == null ? point : parentTr.InverseTransformPoint(point);
            p = Inverse(localRot) * (p - localPos);
            return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero)
            {
                rotation = Quaternion.LookRotation(direction, Vector3.up);
            }
        }

        // --- hierarchy ---

        public Transform parent
        {
            get { return parentTr; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentTr))
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.parentTr)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make '" + name + "' a child of its own descendant '" + parent.name + "'.");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            SceneManagement.SceneData scene = go.Root.sceneData;

            if (parentTr != null)
            {
                parentTr.children.Remove(this);
            }
            parentTr = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else
            {
                go.sceneData = scene;
            }

            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                if (parent == null)
                {
                    localScl = worldScale;
                }
                else
                {
                    Vector3 parentScale = parent.lossyScale;
                    localScl = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
                }
            }
            ObjectRegistry.OnReparented(go);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.go.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        internal Transform Root
        {
            get
            {
                Transform t = this;
                while (t.parentTr != null)
                {
                    t = t.parentTr;
                }
                return t;
            }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }

        static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static Quaternion Inverse(Quaternion q)
        {
            float lengthSquared = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (lengthSquared < 1e-12f)
            {
                return Quaternion.identity;
            }
            return new Quaternion(-q.x / lengthSquared, -q.y / lengthSquared, -q.z / lengthSquared, q.w / lengthSquared);
        }

        static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }

        static Quaternion NormalizeRotation(Quaternion q)
        {
            float magnitude = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (magnitude < 1e-12f)
            {
                return Quaternion.identity;
            }
            return new Quaternion(q.x / magnitude, q.y / magnitude, q.z / magnitude, q.w / magnitude);
        }
    }
}
