// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics): events are not sent anywhere; they are recorded in
// StandIn.AnalyticsLog for tests to read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName))
            {
                return AnalyticsResult.InvalidData;
            }
            StandIn.AnalyticsLog.Record(customEventName, eventData);
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            if (string.IsNullOrEmpty(productId))
            {
                return AnalyticsResult.InvalidData;
            }
            StandIn.AnalyticsLog.Record("Transaction", new Dictionary<string, object>
            {
                { "productId", productId },
                { "amount", amount },
                { "currency", currency }
            });
            return AnalyticsResult.Ok;
        }
    }
}
