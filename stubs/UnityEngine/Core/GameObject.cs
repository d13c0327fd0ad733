// Stand-in for UnityEngine.GameObject (Unity engine): components, active state with OnEnable/OnDisable cascading,
// tag, layer, Find, SendMessage, CreatePrimitive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset;
        internal bool beingDestroyed;
        internal bool inRegistry;
        internal SceneManagement.SceneData sceneData;
        string tagName = "Untagged";
        int layerIndex;

        static readonly Dictionary<PrimitiveType, Mesh> primitiveMeshes = new Dictionary<PrimitiveType, Mesh>();

        public GameObject() : this("New Game Object", false)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components == null)
            {
                return;
            }
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            if (!asset)
            {
                ObjectRegistry.Register(this);
            }
        }

        public Transform transform
        {
            get { return tr; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return tagName; }
            set { tagName = value ?? "Untagged"; }
        }

        public int layer
        {
            get { return layerIndex; }
            set { layerIndex = value; }
        }

        public bool CompareTag(string tag)
        {
            return tagName == tag;
        }

        public bool activeSelf
        {
            get { return activeFlag; }
        }

        // True while this object and all its parents are active, whether or not it is an asset.
        internal bool ActiveChain
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentTr)
                {
                    if (!t.go.activeFlag)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public bool activeInHierarchy
        {
            get { return !isDestroyed && !beingDestroyed && !isAsset && ActiveChain; }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            activeFlag = value;
            if (!isAsset && !isDestroyed)
            {
                Lifecycle.RefreshHierarchy(this);
            }
        }

        internal GameObject Root
        {
            get { return tr.Root.go; }
        }

        // --- components ---

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: " + componentType + " is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == tr.GetType())
                {
                    return tr;
                }
                ReplaceTransform(componentType);
                return tr;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type requiredType in required.Types)
                {
                    if (requiredType != null && !requiredType.IsAbstract && GetComponent(requiredType) == null)
                    {
                        AddComponent(requiredType);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.go = this;
            components.Add(component);
            if (!isAsset)
            {
                ObjectRegistry.OnComponentAdded(component);
            }
            return component;
        }

        internal void ReplaceTransform(Type transformType)
        {
            Transform old = tr;
            Transform replacement = (Transform)Activator.CreateInstance(transformType, true);
            replacement.go = this;
            replacement.localPos = old.localPos;
            replacement.localRot = old.localRot;
            replacement.localScl = old.localScl;
            replacement.parentTr = old.parentTr;
            if (old.parentTr != null)
            {
                int index = old.parentTr.children.IndexOf(old);
                old.parentTr.children[index] = replacement;
            }
            foreach (Transform child in old.children)
            {
                child.parentTr = replacement;
                replacement.children.Add(child);
            }
            old.children.Clear();
            components[0] = replacement;
            tr = replacement;
            old.isDestroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T && !c.isDestroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.isDestroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(result);
            return result.ToArray();
        }

        void CollectComponents<T>(List<T> result)
        {
            foreach (Component c in components)
            {
                if (c is T && !c.isDestroyed)
                {
                    result.Add((T)(object)c);
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in Subtree(includeInactive))
            {
                T found = g.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject g in Subtree(includeInactive))
            {
                g.CollectComponents(result);
            }
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentTr)
            {
                if (!t.go.ActiveChain)
                {
                    continue;
                }
                T found = t.go.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // This object and its descendants, depth first; inactive ones (and their children) only when asked.
        internal List<GameObject> Subtree(bool includeInactive)
        {
            List<GameObject> result = new List<GameObject>();
            if (includeInactive || ActiveChain)
            {
                AddSubtree(this, includeInactive, result);
            }
            return result;
        }

        static void AddSubtree(GameObject g, bool includeInactive, List<GameObject> result)
        {
            result.Add(g);
            foreach (Transform child in g.tr.children.ToArray())
            {
                if (includeInactive || child.go.activeFlag)
                {
                    AddSubtree(child.go, includeInactive, result);
                }
            }
        }

        // --- messages ---

        public void SendMessage(string methodName)
        {
            Messages.SendToGameObject(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            Messages.SendToGameObject(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Messages.SendToGameObject(this, methodName, value, true, options);
        }

        // --- static look-ups ---

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject g in ObjectRegistry.LiveObjects())
                {
                    if (g.name == name && g.activeInHierarchy)
                    {
                        return g;
                    }
                }
                return null;
            }
            bool fromRoot = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject g in ObjectRegistry.LiveObjects())
            {
                if (g.activeInHierarchy && MatchesPath(g, parts, fromRoot))
                {
                    return g;
                }
            }
            return null;
        }

        static bool MatchesPath(GameObject g, string[] parts, bool fromRoot)
        {
            Transform t = g.tr;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.go.name != parts[i])
                {
                    return false;
                }
                t = t.parentTr;
            }
            return !fromRoot || t == null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in ObjectRegistry.LiveObjects())
            {
                if (g.tagName == tag && g.activeInHierarchy)
                {
                    return g;
                }
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = PrimitiveMesh(type);
            go.AddComponent<MeshRenderer>();
            switch (type)
            {
                case PrimitiveType.Cube:
                    go.AddComponent<BoxCollider>();
                    break;
                case PrimitiveType.Sphere:
                    go.AddComponent<SphereCollider>();
                    break;
                case PrimitiveType.Capsule:
                case PrimitiveType.Cylinder:
                    go.AddComponent<CapsuleCollider>();
                    break;
                default:
                    go.AddComponent<MeshCollider>();
                    break;
            }
            return go;
        }

        static Mesh PrimitiveMesh(PrimitiveType type)
        {
            Mesh mesh;
            if (!primitiveMeshes.TryGetValue(type, out mesh) || mesh == null)
            {
                mesh = new Mesh();
                mesh.name = type.ToString();
                primitiveMeshes[type] = mesh;
            }
            return mesh;
        }
    }
}
