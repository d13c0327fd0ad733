// Stand-in for UnityEngine.WaitForFixedUpdate (Unity engine): a coroutine waits until after the next fixed step.
namespace UnityEngine
{
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate()
        {
        }
    }
}
