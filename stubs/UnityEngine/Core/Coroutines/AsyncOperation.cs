// Stand-in for UnityEngine.AsyncOperation (Unity engine): progress of a scene load; a coroutine yielding it waits
// until it is done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float progressValue;
        internal bool done;

        internal AsyncOperation()
        {
            allowSceneActivation = true;
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return progressValue; }
        }

        public bool allowSceneActivation { get; set; }
    }
}
