// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): Invoke really calls the persistent calls, then the listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction call in _listeners.ToArray())
            {
                if (call != null)
                {
                    call();
                }
            }
        }
    }
}
