// Stand-in for MATSDK.MATBinding (Tune / MobileAppTracking SDK): nothing is sent; each call is recorded in StandIn.MATCalls.
namespace MATSDK
{
    public class MATBinding
    {
        public static void Init(string advertiserId, string conversionKey)
        {
            StandIn.MATCalls.Record("Init(" + advertiserId + ", " + conversionKey + ")");
        }

        public static void MeasureSession()
        {
            StandIn.MATCalls.Record("MeasureSession()");
        }

        public static void MeasureEvent(string eventName)
        {
            StandIn.MATCalls.Record("MeasureEvent(" + eventName + ")");
        }

        public static void MeasureEvent(MATEvent tuneEvent)
        {
            StandIn.MATCalls.Record("MeasureEvent(" + tuneEvent.name + ", " + tuneEvent.attribute1 + ")");
        }

        public static void CheckForDeferredDeeplinkWithTimeout(double timeoutMillis)
        {
            StandIn.MATCalls.Record("CheckForDeferredDeeplinkWithTimeout(" + timeoutMillis.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
        }
    }
}
