// Stand-in for Heyzap.HeyzapAds (Heyzap ads SDK): starting the SDK does nothing; no ad is ever available.
namespace Heyzap
{
    public class HeyzapAds
    {
        public static void Start(string publisherId, int options)
        {
        }
    }
}
