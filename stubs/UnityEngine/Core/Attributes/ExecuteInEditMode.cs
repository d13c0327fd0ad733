// Stand-in for UnityEngine.ExecuteInEditMode (Unity engine): runs a script in the editor too; no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
