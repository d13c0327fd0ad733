// Stand-in for UnityEngine.EventSystems.EventTrigger (Unity engine): a component holding pointer-event callbacks.
// The game only reads the persistent calls of EventTrigger.TriggerEvent fields; nothing raises pointer events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public EventTrigger()
        {
        }

        [System.Serializable]
        public class TriggerEvent : UnityEvent
        {
        }

        [System.Serializable]
        public class Entry
        {
            public TriggerEvent callback = new TriggerEvent();
        }
    }
}
