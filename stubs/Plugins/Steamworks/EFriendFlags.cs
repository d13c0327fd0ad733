// Stand-in for Steamworks.EFriendFlags (Steamworks.NET): which friends a friends-list call counts.
namespace Steamworks
{
    public enum EFriendFlags
    {
        k_EFriendFlagImmediate = 4
    }
}
