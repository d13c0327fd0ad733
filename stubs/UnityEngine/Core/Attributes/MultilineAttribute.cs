// Stand-in for UnityEngine.MultilineAttribute (Unity engine): a multi-line inspector text box; no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class MultilineAttribute : Attribute
    {
        public MultilineAttribute()
        {
        }
    }
}
