// Stand-in machinery (no Unity counterpart): a message method found on a MonoBehaviour type, with how to call it.
using System;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class MessageMethod
    {
        internal MethodInfo method;
        internal Type parameterType;
        internal bool returnsEnumerator;
    }
}
