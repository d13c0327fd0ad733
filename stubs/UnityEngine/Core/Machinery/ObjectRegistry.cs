// Stand-in machinery (no Unity counterpart): the live GameObjects and MonoBehaviours of the loaded scenes.
// Assets (Resources placeholders, prefabs) are never in it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class ObjectRegistry
    {
        static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();

        internal static void Register(GameObject go)
        {
            if (go.tr.parentTr == null)
            {
                go.sceneData = SceneManagement.SceneManager.SceneForNewObjects;
            }
            if (!go.inRegistry)
            {
                go.inRegistry = true;
                liveObjects.Add(go);
            }
        }

        internal static void OnComponentAdded(Component component)
        {
            MonoBehaviour mono = component as MonoBehaviour;
            if (mono == null)
            {
                return;
            }
            AddBehaviour(mono);
            Lifecycle.Refresh(mono);
        }

        static void AddBehaviour(MonoBehaviour mono)
        {
            if (!mono.inBehaviourList)
            {
                mono.inBehaviourList = true;
                behaviours.Add(mono);
            }
        }

        // Live GameObjects in creation order (a copy: callers may create or destroy objects while walking it).
        internal static GameObject[] LiveObjects()
        {
            List<GameObject> result = new List<GameObject>(liveObjects.Count);
            foreach (GameObject g in liveObjects)
            {
                if (!g.isDestroyed && !g.isAsset)
                {
                    result.Add(g);
                }
            }
            return result.ToArray();
        }

        internal static List<Object> FindObjects(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            bool wantGameObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject g in liveObjects)
            {
                if (!g.activeInHierarchy)
                {
                    continue;
                }
                if (wantGameObjects)
                {
                    result.Add(g);
                    if (firstOnly)
                    {
                        return result;
                    }
                }
                foreach (Component c in g.components)
                {
                    if (!c.isDestroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                        if (firstOnly)
                        {
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        // A GameObject was moved under another parent (or to the root): it follows its new parent's asset or
        // live state, then every behaviour under it is told whether it became active or inactive.
        internal static void OnReparented(GameObject go)
        {
            Transform parent = go.tr.parentTr;
            bool shouldBeAsset = parent != null ? parent.go.isAsset : go.isAsset;
            if (shouldBeAsset && !go.isAsset)
            {
                foreach (GameObject g in go.Subtree(true))
                {
                    g.isAsset = true;
                }
                Lifecycle.RefreshHierarchy(go);
                return;
            }
            if (!shouldBeAsset && go.isAsset)
            {
                MakeLive(go);
                return;
            }
            if (!go.isAsset)
            {
                Lifecycle.RefreshHierarchy(go);
            }
        }

        // Turns an asset hierarchy (a fresh clone) into live scene objects and sends Awake/OnEnable.
        internal static void MakeLive(GameObject root)
        {
            List<GameObject> all = root.Subtree(true);
            foreach (GameObject g in all)
            {
                g.isAsset = false;
                Register(g);
                foreach (Component c in g.components)
                {
                    MonoBehaviour mono = c as MonoBehaviour;
                    if (mono != null)
                    {
                        AddBehaviour(mono);
                    }
                }
            }
            Lifecycle.RefreshHierarchy(root);
        }

        internal static void Compact()
        {
            liveObjects.RemoveAll(g =>
            {
                bool remove = g.isDestroyed || g.isAsset;
                if (remove)
                {
                    g.inRegistry = false;
                }
                return remove;
            });
            behaviours.RemoveAll(b =>
            {
                bool remove = b.isDestroyed || b.go == null || b.go.isAsset || b.go.isDestroyed;
                if (remove)
                {
                    b.inBehaviourList = false;
                }
                return remove;
            });
        }

        // Destroys every live object, the kept ones too (OnDisable/OnDestroy are sent), then forgets them.
        internal static void DestroyAll()
        {
            for (int pass = 0; pass < 5; pass++)
            {
                GameObject[] all = LiveObjects();
                if (all.Length == 0)
                {
                    break;
                }
                foreach (GameObject g in all)
                {
                    if (!g.isDestroyed && g.tr.parentTr == null)
                    {
                        Destroyer.DestroyNow(g);
                    }
                }
            }
            foreach (GameObject g in liveObjects)
            {
                g.isDestroyed = true;
                g.inRegistry = false;
            }
            foreach (MonoBehaviour b in behaviours)
            {
                b.isDestroyed = true;
                b.inBehaviourList = false;
            }
            liveObjects.Clear();
            behaviours.Clear();
        }
    }
}
