// Stand-in machinery (no Unity counterpart): Object.Instantiate. A GameObject is cloned with its children and
// components; the fields Unity would serialize are copied (public or [SerializeField], not [NonSerialized], of a
// serializable type; for the engine stand-in's own types also the values of public auto-properties);
// [Serializable] classes, arrays and List<T> are deep-copied; references to objects inside the cloned hierarchy point
// to their clones, other references stay shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        const int MaxDepth = 10;

        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Component component = original as Component;
            GameObject source = original as GameObject;
            if (source == null && component != null)
            {
                source = component.go;
            }
            if (source == null)
            {
                return CloneAsset(original);
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneHierarchy(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                }
            }
            clone.name = source.name + "(Clone)";
            if (place)
            {
                clone.tr.localPos = position;
                clone.tr.localRot = rotation;
            }
            else
            {
                clone.tr.localPos = source.tr.position;
                clone.tr.localRot = source.tr.rotation;
            }
            ObjectRegistry.MakeLive(clone);
            return component != null ? map[component] : clone;
        }

        // An asset that is not a GameObject (Mesh, Material, Texture...): an independent copy of all its state;
        // arrays and generic lists, dictionaries and sets are copied, other references shared.
        static Object CloneAsset(Object original)
        {
            Type type = original.GetType();
            Object copy = (Object)CreateBlank(type);
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                {
                    if (!f.IsLiteral)
                    {
                        f.SetValue(copy, CopyCollection(f.GetValue(original)));
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static object CopyCollection(object value)
        {
            if (value == null)
            {
                return null;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = (Array)array.Clone();
                if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(CopyCollection(copy.GetValue(i)), i);
                    }
                }
                return copy;
            }
            Type t = value.GetType();
            if (t.IsGenericType)
            {
                Type definition = t.GetGenericTypeDefinition();
                if (definition == typeof(List<>) || definition == typeof(Dictionary<,>) || definition == typeof(HashSet<>))
                {
                    return Activator.CreateInstance(t, value);
                }
            }
            return value;
        }

        // Builds the clone hierarchy as an asset (no messages yet) and maps every original object to its clone.
        static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, true);
            if (source.tr.GetType() != typeof(Transform))
            {
                clone.ReplaceTransform(source.tr.GetType());
            }
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.activeFlag = source.activeFlag;
            clone.tr.localPos = source.tr.localPos;
            clone.tr.localRot = source.tr.localRot;
            clone.tr.localScl = source.tr.localScl;
            map[source] = clone;
            map[source.tr] = clone.tr;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = clone;
                Behaviour behaviour = c as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)copy).enabledFlag = behaviour.enabledFlag;
                }
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.tr.children)
            {
                GameObject childClone = CloneHierarchy(child.go, map);
                childClone.tr.parentTr = clone.tr;
                clone.tr.children.Add(childClone.tr);
            }
            return clone;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component)
                || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                {
                    if (IsSerialized(f))
                    {
                        fields.Add(f);
                    }
                }
            }
            fieldCache[type] = fields;
            return fields;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            bool engineAutoProperty = f.DeclaringType.Assembly == engineAssembly && f.Name.EndsWith(">k__BackingField", StringComparison.Ordinal);
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && !engineAutoProperty)
            {
                return false;
            }
            return IsSerializableType(f.FieldType, true);
        }

        static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollection && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            if (IsSystemType(t) || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsValueType && t.Assembly == engineAssembly)
            {
                return true;
            }
#pragma warning disable SYSLIB0050
            return (t.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
        }

        static bool IsSystemType(Type t)
        {
            string assemblyName = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || assemblyName.StartsWith("System", StringComparison.Ordinal)
                || assemblyName == "mscorlib" || assemblyName == "netstandard";
        }

        static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(type))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)value;
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (t.IsValueType && t.Assembly == engineAssembly)
            {
                return value;
            }
            if (depth >= MaxDepth || !IsSerializableType(t, false))
            {
                return t.IsValueType ? value : null;
            }
            object blank = CreateBlank(t);
            CopyFields(value, blank, t, map, depth + 1);
            return blank;
        }

        static object CreateBlank(Type t)
        {
            if (t.IsValueType)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }
}
