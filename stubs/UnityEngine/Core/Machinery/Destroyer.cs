// Stand-in machinery (no Unity counterpart): Object.Destroy is carried out at the end of the frame (or after its
// delay in scaled time); DestroyImmediate at once. OnDisable then OnDestroy are sent first.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Destroyer
    {
        struct Delayed
        {
            internal Object target;
            internal double time;
        }

        static readonly List<Object> pending = new List<Object>();
        static readonly List<Delayed> delayed = new List<Delayed>();

        internal static void Destroy(Object obj, float delay)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (delay > 0f)
            {
                Delayed d = new Delayed();
                d.target = obj;
                d.time = Time.timeD + delay;
                delayed.Add(d);
            }
            else if (!pending.Contains(obj))
            {
                pending.Add(obj);
            }
        }

        internal static void ProcessEndOfFrame()
        {
            for (int i = 0; i < delayed.Count; i++)
            {
                if (delayed[i].time <= Time.timeD + 1e-9)
                {
                    pending.Add(delayed[i].target);
                    delayed.RemoveAt(i);
                    i--;
                }
            }
            for (int pass = 0; pass < 100 && pending.Count > 0; pass++)
            {
                Object[] batch = pending.ToArray();
                pending.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                DestroyComponent(component);
                return;
            }
            obj.isDestroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.beingDestroyed)
            {
                return;
            }
            List<GameObject> all = go.Subtree(true);
            foreach (GameObject g in all)
            {
                g.beingDestroyed = true;
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mono = c as MonoBehaviour;
                    if (mono != null)
                    {
                        Lifecycle.Refresh(mono);
                    }
                }
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mono = c as MonoBehaviour;
                    if (mono != null && mono.awoken && !mono.isDestroyed)
                    {
                        Messages.Send(mono, Message.OnDestroy);
                    }
                }
            }
            if (go.tr.parentTr != null)
            {
                go.tr.parentTr.children.Remove(go.tr);
                go.tr.parentTr = null;
            }
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components)
                {
                    c.isDestroyed = true;
                }
                g.isDestroyed = true;
            }
        }

        static void DestroyComponent(Component component)
        {
            MonoBehaviour mono = component as MonoBehaviour;
            if (mono != null)
            {
                if (mono.beingDestroyed)
                {
                    return;
                }
                mono.beingDestroyed = true;
                Lifecycle.Refresh(mono);
                if (mono.awoken && !mono.isDestroyed)
                {
                    Messages.Send(mono, Message.OnDestroy);
                }
            }
            if (component.go != null)
            {
                component.go.components.Remove(component);
            }
            component.isDestroyed = true;
        }

        internal static void Clear()
        {
            pending.Clear();
            delayed.Clear();
        }
    }
}
