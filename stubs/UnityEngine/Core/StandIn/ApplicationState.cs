// Stand-in-only (no Unity counterpart): what the game asked of the application and the phone, for the host and tests
// to read, and the application events they can send (pause/resume).
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class ApplicationState
    {
        // Every URL passed to Application.OpenURL since the last Runner.Reset, in order.
        public static IReadOnlyList<string> openedUrls
        {
            get { return Application.openedUrls.ToArray(); }
        }

        // The iOS local notifications scheduled with UnityEngine.iOS.NotificationServices since the last Runner.Reset.
        public static IReadOnlyList<iOS.LocalNotification> scheduledNotifications
        {
            get { return iOS.NotificationServices.scheduled.ToArray(); }
        }

        // Sends OnApplicationPause(paused) to the scripts, as the player does when the game is sent to the background
        // and brought back.
        public static void SendApplicationPause(bool paused)
        {
            Lifecycle.SendToAll(Message.OnApplicationPause, paused);
        }
    }
}
