// Stand-in for MATSDK.MATDelegate (Tune / MobileAppTracking SDK): the SDK's callbacks to the game. No deep link ever arrives
// by itself; a test raises one with StandIn.MATCalls.RaiseDeepLink.
using System;

namespace MATSDK
{
    public static class MATDelegate
    {
        public static event Action<string> DeepLinkReceived;

        internal static void OnDeepLinkReceived(string url)
        {
            Action<string> handler = DeepLinkReceived;
            if (handler != null)
            {
                handler(url);
            }
        }
    }
}
