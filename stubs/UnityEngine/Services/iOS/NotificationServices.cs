// Stand-in for UnityEngine.iOS.NotificationServices (Unity engine, iOS): a plain stand-in of the phone's notification
// centre, which keeps the local notifications scheduled since the last Runner.Reset
// (UnityEngine.StandIn.ApplicationState.scheduledNotifications); nothing is shown.
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    public static class NotificationServices
    {
        internal static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

        static NotificationServices()
        {
            StandIn.Runner.Resetting += scheduled.Clear;
        }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            scheduled.Add(notification);
        }
    }
}
