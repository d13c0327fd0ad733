// Stand-in for UnityEngine.Object (Unity engine): name, instance id, Unity's null semantics once destroyed, Destroy,
// Instantiate, FindObjectOfType(s), DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId;

        readonly int instanceId;
        string objectName = "";
        internal bool isDestroyed;

        public Object()
        {
            instanceId = ++nextInstanceId;
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value ?? "";
        }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object otherObject = other as Object;
            if (otherObject == null && other != null && !(other is Object))
            {
                return false;
            }
            return CompareBaseObjects(this, otherObject);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.isDestroyed;
        }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lhsNull = IsNull(lhs);
            bool rhsNull = IsNull(rhs);
            if (lhsNull && rhsNull)
            {
                return true;
            }
            if (lhsNull || rhsNull)
            {
                return false;
            }
            return ReferenceEquals(lhs, rhs);
        }

        public static bool operator ==(Object x, Object y)
        {
            return CompareBaseObjects(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !CompareBaseObjects(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static void Destroy(Object obj)
        {
            Destroyer.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Destroyer.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroyer.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            SceneManagement.SceneManager.KeepOnLoad(target);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, true, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = ObjectRegistry.FindObjects(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = ObjectRegistry.FindObjects(typeof(T), false);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return ObjectRegistry.FindObjects(type, false).ToArray();
        }
    }
}
