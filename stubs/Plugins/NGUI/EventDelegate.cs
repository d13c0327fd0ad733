// Stand-in for NGUI's EventDelegate (NGUI package): a callback, or a target behaviour with a method name as set in the inspector; Execute really calls it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] private MonoBehaviour _target;
    [SerializeField] private string _methodName;
    private Callback _callback;

    public EventDelegate(Callback call)
    {
        _callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        _target = target;
        _methodName = methodName;
    }

    // Calls the target; a callback or target on a destroyed object is skipped. Returns whether something was called.
    public bool Execute()
    {
        if (_callback != null)
        {
            UnityEngine.Object owner = _callback.Target as UnityEngine.Object;
            if (_callback.Target is UnityEngine.Object && owner == null) return false;
            _callback();
            return true;
        }
        if (_target == null || string.IsNullOrEmpty(_methodName)) return false;

        MethodInfo method = FindMethod(_target.GetType(), _methodName);
        if (method == null)
        {
            Debug.LogWarning("EventDelegate: " + _target.GetType().Name + " has no method " + _methodName + "() to call");
            return false;
        }
        ParameterInfo[] parameters = method.GetParameters();
        object[] args = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++) args[i] = parameters[i].DefaultValue;
        method.Invoke(_target, args);
        return true;
    }

    // Adds the callback to the list unless it is already there; returns its entry.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing._callback != null && existing._callback.Equals(callback)) return existing;
        }
        EventDelegate entry = new EventDelegate(callback);
        list.Add(entry);
        return entry;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate entry = list[i];
            if (entry != null) entry.Execute();
        }
    }

    // A method with this name callable without arguments (none, or all optional), searched up the class hierarchy.
    private static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(flags))
            {
                if (method.Name != name) continue;
                bool callable = true;
                foreach (ParameterInfo p in method.GetParameters())
                {
                    if (!p.IsOptional) callable = false;
                }
                if (callable) return method;
            }
        }
        return null;
    }
}
