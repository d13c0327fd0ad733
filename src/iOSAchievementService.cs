/*
 * iOS achievement service that keeps the base AchievementService behavior unchanged.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class iOSAchievementService : AchievementService
{
    public iOSAchievementService()
    {
    }
}
