// Stand-in only (no Unity Analytics counterpart): the events sent to UnityEngine.Analytics.Analytics, in order, for tests to
// read (a Transaction is recorded as an event named "Transaction"). Cleared when the stand-in engine is reset.
using System.Collections.Generic;

namespace UnityEngine.Analytics.StandIn
{
    public static class AnalyticsLog
    {
        public class RecordedEvent
        {
            public string name;
            public Dictionary<string, object> data;
        }

        private static readonly List<RecordedEvent> _events = new List<RecordedEvent>();

        static AnalyticsLog()
        {
            global::UnityEngine.StandIn.Runner.Resetting += StandInReset;
        }

        public static IReadOnlyList<RecordedEvent> events
        {
            get { return _events; }
        }

        internal static void Record(string name, IDictionary<string, object> data)
        {
            _events.Add(new RecordedEvent
            {
                name = name,
                data = data != null ? new Dictionary<string, object>(data) : new Dictionary<string, object>()
            });
        }

        private static void StandInReset()
        {
            _events.Clear();
        }
    }
}
