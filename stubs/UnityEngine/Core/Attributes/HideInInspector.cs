// Stand-in for UnityEngine.HideInInspector (Unity engine): hides a field in the inspector; it is still serialized.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class HideInInspector : Attribute
    {
    }
}
