// Stand-in for Steamworks.SteamFriends (Steamworks.NET): no friends but those a test added (SteamState.AddFriend); overlay
// and invite calls are recorded (SteamState.OverlayCalls) and the store overlay reports itself opened and then closed.
using System;

namespace Steamworks
{
    public static class SteamFriends
    {
        public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
        {
            StandIn.SteamState.ShowOverlay("ActivateGameOverlayToStore(" + nAppID + ", " + eFlag + ")");
        }

        public static bool InviteUserToGame(CSteamID steamIDFriend, string pchConnectString)
        {
            StandIn.SteamState.RecordCall("InviteUserToGame(" + steamIDFriend + ", " + pchConnectString + ")");
            return true;
        }

        public static int GetFriendCount(EFriendFlags iFriendFlags)
        {
            return StandIn.SteamState.friends.Count;
        }

        public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags)
        {
            if (iFriend < 0 || iFriend >= StandIn.SteamState.friends.Count)
            {
                return new CSteamID(0UL);
            }
            return StandIn.SteamState.friends[iFriend].Key;
        }

        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (steamIDFriend == StandIn.SteamState.userId)
            {
                return Environment.UserName;
            }
            foreach (var friend in StandIn.SteamState.friends)
            {
                if (friend.Key == steamIDFriend)
                {
                    return friend.Value;
                }
            }
            return string.Empty;
        }

        // No avatar images are known: 0 is "no image".
        public static int GetSmallFriendAvatar(CSteamID steamIDFriend)
        {
            return 0;
        }
    }
}
