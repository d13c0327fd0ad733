// Stand-in for UnityEngine.Events.UnityEventBase (Unity engine): an event with persistent calls (set in the inspector:
// a target object and a method name) and runtime listeners.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    [System.Serializable]
    public abstract class UnityEventBase
    {
        // Serialized, so Instantiate copies the persistent calls as Unity does.
        [SerializeField] private List<Object> _persistentTargets = new List<Object>();
        [SerializeField] private List<string> _persistentMethods = new List<string>();

        public int GetPersistentEventCount()
        {
            return _persistentTargets.Count;
        }

        public Object GetPersistentTarget(int index)
        {
            return index >= 0 && index < _persistentTargets.Count ? _persistentTargets[index] : null;
        }

        public string GetPersistentMethodName(int index)
        {
            return index >= 0 && index < _persistentMethods.Count ? _persistentMethods[index] : null;
        }

        // Stand-in only: what the inspector would hold (the scene builder's part): call target's method by name.
        public void StandInAddPersistentCall(Object target, string methodName)
        {
            _persistentTargets.Add(target);
            _persistentMethods.Add(methodName);
        }

        // Calls every persistent call whose target still exists: its method with no parameter, or with the event's
        // argument when it takes one.
        internal void InvokePersistent(object argument, bool hasArgument)
        {
            for (int i = 0; i < _persistentTargets.Count; i++)
            {
                Object target = _persistentTargets[i];
                string methodName = _persistentMethods[i];
                if (target == null || string.IsNullOrEmpty(methodName))
                {
                    continue;
                }
                MethodInfo method = FindMethod(target.GetType(), methodName, argument, hasArgument);
                if (method == null)
                {
                    continue;
                }
                object[] args = method.GetParameters().Length == 0 ? new object[0] : new object[] { argument };
                try
                {
                    method.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException ?? e;
                }
            }
        }

        private static MethodInfo FindMethod(System.Type type, string name, object argument, bool hasArgument)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodInfo noArgs = null;
            for (System.Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (hasArgument && ps.Length == 1 &&
                        (argument == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(argument)))
                    {
                        return m;
                    }
                    if (ps.Length == 0 && noArgs == null)
                    {
                        noArgs = m;
                    }
                }
            }
            return noArgs;
        }
    }
}
