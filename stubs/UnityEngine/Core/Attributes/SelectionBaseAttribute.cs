// Stand-in for UnityEngine.SelectionBaseAttribute (Unity engine): editor selection behaviour; no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class SelectionBaseAttribute : Attribute
    {
    }
}
