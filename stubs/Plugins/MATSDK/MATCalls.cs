// Stand-in only (no MATSDK counterpart): the calls made to MATSDK.MATBinding, in order, and a test's way to deliver a deep link.
// Nothing in the game or host calls this. The calls are cleared when the stand-in engine is reset (the DeepLinkReceived handlers
// are kept: the game adds them once, in a static instance's constructor).
using System.Collections.Generic;

namespace MATSDK.StandIn
{
    public static class MATCalls
    {
        private static readonly List<string> _calls = new List<string>();

        static MATCalls()
        {
            UnityEngine.StandIn.Runner.Resetting += StandInReset;
        }

        // e.g. "Init(advertiserId, conversionKey)", "MeasureSession()", "MeasureEvent(share)", "MeasureEvent(level_achieved, Level1)".
        public static IReadOnlyList<string> calls
        {
            get { return _calls; }
        }

        // Test-only: the SDK reports that the app was opened through this deep link.
        public static void RaiseDeepLink(string url)
        {
            MATDelegate.OnDeepLinkReceived(url);
        }

        internal static void Record(string call)
        {
            _calls.Add(call);
        }

        private static void StandInReset()
        {
            _calls.Clear();
        }
    }
}
