// Stand-in machinery (no Unity counterpart): finds message methods by name on MonoBehaviours (public or private,
// inherited too), as Unity does, and calls them; a method returning IEnumerator is started as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly string[] standardNames = Enum.GetNames(typeof(Message));
        static readonly Dictionary<Type, MessageMethod[]> standardCache = new Dictionary<Type, MessageMethod[]>();
        static readonly Dictionary<string, MessageMethod> byNameCache = new Dictionary<string, MessageMethod>();

        internal static MessageMethod[] StandardFor(Type type)
        {
            MessageMethod[] table;
            if (!standardCache.TryGetValue(type, out table))
            {
                table = new MessageMethod[standardNames.Length];
                for (int i = 0; i < standardNames.Length; i++)
                {
                    Message message = (Message)i;
                    bool takesArgument = message == Message.OnLevelWasLoaded || message == Message.OnApplicationPause || message == Message.OnApplicationFocus;
                    table[i] = Find(type, standardNames[i], takesArgument);
                }
                standardCache[type] = table;
            }
            return table;
        }

        // The method named `name` on the type or its bases below MonoBehaviour, taking one argument when
        // `withArgument` (else none); falls back to the other form as Unity does.
        internal static MessageMethod Find(Type type, string name, bool withArgument)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + withArgument;
            MessageMethod found;
            if (byNameCache.TryGetValue(key, out found))
            {
                return found;
            }
            MethodInfo best = null;
            MethodInfo fallback = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
                {
                    if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters)
                    {
                        continue;
                    }
                    int count = m.GetParameters().Length;
                    if (count == (withArgument ? 1 : 0))
                    {
                        best = best ?? m;
                    }
                    else if (count <= 1)
                    {
                        fallback = fallback ?? m;
                    }
                }
                if (best != null)
                {
                    break;
                }
            }
            MethodInfo chosen = best ?? fallback;
            if (chosen != null)
            {
                ParameterInfo[] parameters = chosen.GetParameters();
                found = new MessageMethod();
                found.method = chosen;
                found.parameterType = parameters.Length == 1 ? parameters[0].ParameterType : null;
                found.returnsEnumerator = typeof(IEnumerator).IsAssignableFrom(chosen.ReturnType);
            }
            byNameCache[key] = found;
            return found;
        }

        internal static void Send(MonoBehaviour target, Message message)
        {
            MessageMethod m = target.StandardMessage(message);
            if (m != null)
            {
                Call(target, m, null);
            }
        }

        internal static void Send(MonoBehaviour target, Message message, object argument)
        {
            MessageMethod m = target.StandardMessage(message);
            if (m != null)
            {
                Call(target, m, argument);
            }
        }

        // Calls the method; an exception is logged (as Unity does) and does not stop the caller.
        internal static object Call(MonoBehaviour target, MessageMethod m, object argument)
        {
            object[] args = null;
            if (m.parameterType != null)
            {
                object value = argument;
                if (value == null && m.parameterType.IsValueType)
                {
                    value = Activator.CreateInstance(m.parameterType);
                }
                args = new object[] { value };
            }
            object result;
            try
            {
                result = m.method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
            IEnumerator routine = result as IEnumerator;
            if (m.returnsEnumerator && routine != null)
            {
                CoroutineScheduler.Start(target, routine);
            }
            return result;
        }

        internal static void SendToGameObject(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
        {
            if (Object.IsNull(go) || !go.activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mono = c as MonoBehaviour;
                if (mono == null || mono.isDestroyed)
                {
                    continue;
                }
                MessageMethod m = Find(mono.GetType(), methodName, hasValue);
                if (m != null)
                {
                    received = true;
                    Call(mono, m, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
