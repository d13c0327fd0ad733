// Stand-in for Heyzap.HZInterstitialAd (Heyzap ads SDK): keeps the display listener; since no ad is ever available, it is
// never called.
namespace Heyzap
{
    public class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string state, string tag);

        internal static AdDisplayListener displayListener;

        static HZInterstitialAd()
        {
            UnityEngine.StandIn.Runner.Resetting += StandInReset;
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            displayListener = listener;
        }

        private static void StandInReset()
        {
            displayListener = null;
        }
    }
}
