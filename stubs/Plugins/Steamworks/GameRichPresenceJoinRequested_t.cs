// Stand-in for Steamworks.GameRichPresenceJoinRequested_t (Steamworks.NET): callback sent when a friend's invite is accepted.
namespace Steamworks
{
    public struct GameRichPresenceJoinRequested_t
    {
        public const int k_iCallback = 337;

        public CSteamID m_steamIDFriend;
        public string m_rgchConnect;
    }
}
