// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of the game's scripts; messages (Awake, Start, Update...)
// are found by name and sent by the stand-in's frame loop; coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnableSent;
        internal bool beingDestroyed;
        internal bool inBehaviourList;
        internal int runningCoroutines;
        MessageMethod[] standardMessages;

        public MonoBehaviour()
        {
        }

        internal MessageMethod StandardMessage(Message message)
        {
            if (standardMessages == null)
            {
                standardMessages = Messages.StandardFor(GetType());
            }
            return standardMessages[(int)message];
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return CoroutineScheduler.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return CoroutineScheduler.Start(this, methodName, null, false);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return CoroutineScheduler.Start(this, methodName, value, true);
        }

        public void StopAllCoroutines()
        {
            CoroutineScheduler.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            InvokeScheduler.Add(this, methodName, time);
        }
    }
}
