// Stand-in for UnityEngine.Analytics.AnalyticsResult (Unity Analytics): the result of sending an event.
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok,
        InvalidData
    }
}
