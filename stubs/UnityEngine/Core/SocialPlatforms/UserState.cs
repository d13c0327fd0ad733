// Stand-in for UnityEngine.SocialPlatforms.UserState (Unity engine): kept so the namespace UnityEngine.SocialPlatforms
// exists for the files that import it; nothing uses it.
namespace UnityEngine.SocialPlatforms
{
    public enum UserState
    {
        Online = 0,
        OnlineAndAway = 1,
        OnlineAndBusy = 2,
        Offline = 3,
        Playing = 4
    }
}
