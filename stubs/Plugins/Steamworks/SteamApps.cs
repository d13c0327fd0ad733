// Stand-in for Steamworks.SteamApps (Steamworks.NET): the user owns the game and no DLC (unless a test's SteamState.OwnDlc call
// says otherwise); nothing is downloading.
namespace Steamworks
{
    public static class SteamApps
    {
        public static bool BIsDlcInstalled(AppId_t appID)
        {
            return StandIn.SteamState.OwnsDlc(appID);
        }

        public static bool GetDlcDownloadProgress(AppId_t nAppID, out ulong punBytesDownloaded, out ulong punBytesTotal)
        {
            punBytesDownloaded = 0;
            punBytesTotal = 0;
            return false;
        }
    }
}
