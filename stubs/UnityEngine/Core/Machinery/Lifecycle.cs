// Stand-in machinery (no Unity counterpart): sends Awake/OnEnable/OnDisable as behaviours and objects change state,
// Start before a behaviour's first update, and Update/LateUpdate/FixedUpdate to enabled behaviours on active objects.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();

        // Brings one behaviour's messages in line with its state: Awake the first time its object is active,
        // OnEnable/OnDisable as it becomes enabled-and-active or not; coroutines stop when its object is inactive.
        internal static void Refresh(MonoBehaviour mono)
        {
            if (mono.isDestroyed)
            {
                return;
            }
            GameObject go = mono.go;
            if (go == null)
            {
                return;
            }
            bool active = go.activeInHierarchy && !mono.beingDestroyed;
            if (active && !mono.awoken)
            {
                mono.awoken = true;
                pendingStart.Add(mono);
                Messages.Send(mono, Message.Awake);
                if (mono.isDestroyed)
                {
                    return;
                }
                active = go.activeInHierarchy && !mono.beingDestroyed;
            }
            bool shouldBeEnabled = active && mono.enabledFlag;
            if (shouldBeEnabled && !mono.onEnableSent)
            {
                mono.onEnableSent = true;
                Messages.Send(mono, Message.OnEnable);
            }
            else if (!shouldBeEnabled && mono.onEnableSent)
            {
                mono.onEnableSent = false;
                Messages.Send(mono, Message.OnDisable);
            }
            if (!(go.activeInHierarchy && !mono.beingDestroyed) && mono.runningCoroutines > 0)
            {
                CoroutineScheduler.StopAll(mono);
            }
        }

        internal static void RefreshHierarchy(GameObject root)
        {
            foreach (GameObject g in root.Subtree(true))
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mono = c as MonoBehaviour;
                    if (mono != null)
                    {
                        Refresh(mono);
                    }
                }
            }
        }

        internal static void RunStartPass()
        {
            for (int pass = 0; pass < 10 && pendingStart.Count > 0; pass++)
            {
                List<MonoBehaviour> current = pendingStart;
                pendingStart = new List<MonoBehaviour>();
                bool progress = false;
                foreach (MonoBehaviour mono in current)
                {
                    if (mono.isDestroyed || mono.started)
                    {
                        continue;
                    }
                    if (mono.enabledFlag && mono.go.activeInHierarchy && !mono.beingDestroyed)
                    {
                        mono.started = true;
                        progress = true;
                        Messages.Send(mono, Message.Start);
                    }
                    else
                    {
                        pendingStart.Add(mono);
                    }
                }
                if (!progress)
                {
                    break;
                }
            }
        }

        // Update, LateUpdate or FixedUpdate to every started, enabled behaviour on an active object.
        internal static void Run(Message message)
        {
            List<MonoBehaviour> list = ObjectRegistry.behaviours;
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mono = list[i];
                if (mono.isDestroyed || !mono.started || !mono.enabledFlag)
                {
                    continue;
                }
                MessageMethod m = mono.StandardMessage(message);
                if (m != null && mono.go.activeInHierarchy)
                {
                    Messages.Call(mono, m, null);
                }
            }
        }

        // A message to every awoken behaviour on an active object (OnLevelWasLoaded, OnApplicationQuit, ...).
        internal static void SendToAll(Message message, object argument)
        {
            foreach (MonoBehaviour mono in ObjectRegistry.behaviours.ToArray())
            {
                if (!mono.isDestroyed && mono.awoken && mono.go.activeInHierarchy)
                {
                    Messages.Send(mono, message, argument);
                }
            }
        }

        internal static void Clear()
        {
            pendingStart = new List<MonoBehaviour>();
        }
    }
}
