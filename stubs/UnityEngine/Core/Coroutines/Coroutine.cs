// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine; yielding it waits until it has finished.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool finished;
        internal CoroutineScheduler.Wait wait;
        internal object waitObject;
        internal int readyFrame;
        internal int readyFixedStep;
        internal double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }
}
