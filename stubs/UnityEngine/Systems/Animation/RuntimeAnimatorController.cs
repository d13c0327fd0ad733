// Stand-in for UnityEngine.RuntimeAnimatorController (Unity engine): an animator controller asset; holds only its name.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController()
        {
        }
    }
}
