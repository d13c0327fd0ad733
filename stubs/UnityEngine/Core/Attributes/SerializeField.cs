// Stand-in for UnityEngine.SerializeField (Unity engine): a non-public field that is serialized, so Instantiate copies it.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute
    {
    }
}
