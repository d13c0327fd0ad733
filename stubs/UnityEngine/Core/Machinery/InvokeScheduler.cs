// Stand-in machinery (no Unity counterpart): MonoBehaviour.Invoke calls, due after their delay in scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class InvokeScheduler
    {
        sealed class Entry
        {
            internal MonoBehaviour target;
            internal string methodName;
            internal double time;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour target, string methodName, float delay)
        {
            Entry e = new Entry();
            e.target = target;
            e.methodName = methodName;
            e.time = Time.timeD + delay;
            entries.Add(e);
        }

        internal static void Run()
        {
            Entry[] snapshot = entries.ToArray();
            foreach (Entry e in snapshot)
            {
                if (Object.IsNull(e.target))
                {
                    entries.Remove(e);
                    continue;
                }
                if (e.time > Time.timeD + 1e-9)
                {
                    continue;
                }
                entries.Remove(e);
                MessageMethod m = Messages.Find(e.target.GetType(), e.methodName, false);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.methodName + " couldn't be called.");
                    continue;
                }
                Messages.Call(e.target, m, null);
            }
        }

        internal static void Clear()
        {
            entries.Clear();
        }
    }
}
