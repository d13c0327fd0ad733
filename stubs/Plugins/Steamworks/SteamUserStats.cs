// Stand-in for Steamworks.SteamUserStats (Steamworks.NET): achievements kept in memory (SteamState.Achievements).
namespace Steamworks
{
    public static class SteamUserStats
    {
        public static bool SetAchievement(string pchName)
        {
            if (string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            StandIn.SteamState.achievementSet.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (string.IsNullOrEmpty(pchName))
            {
                return false;
            }
            StandIn.SteamState.achievementSet.Remove(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            return true;
        }
    }
}
