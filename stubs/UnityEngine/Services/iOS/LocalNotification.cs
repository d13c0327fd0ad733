// Stand-in for UnityEngine.iOS.LocalNotification (Unity engine, iOS): a notification the phone shows at its date.
using System;

namespace UnityEngine.iOS
{
    public class LocalNotification
    {
        public DateTime fireDate { get; set; }

        public string alertBody { get; set; }
    }
}
