/*
 * Mirrors achievements to Steam user stats, using each GameAchievement enum name as the Steam
 * achievement id. Achievements are recorded locally through the base service only when Steam
 * accepts them.
 */
using System.Collections.Generic;
using Steamworks;

public class SteamAchievementService : AchievementService
{
    public override bool AutoLogin
    {
        get { return true; }
    }

    public override bool CanSignOut
    {
        get { return false; }
    }

    public override void EarnAchievement(GameAchievement achievement, bool save = true)
    {
        string achievementId    = achievement.ToString();

        if (SteamUserStats.SetAchievement(achievementId) && SteamUserStats.StoreStats())
        {
            base.EarnAchievement(achievement, save);
        }
    }

    /// <summary>
    /// Sets each achievement on Steam without storing it and records it locally without saving. It
    /// then commits all of them with one StoreStats call and saves game data once, only if that
    /// commit succeeds.
    /// </summary>
    public override void EarnAchievements(List<GameAchievement> achivements)
    {
        foreach (GameAchievement achievement in achivements)
        {
            string achievementId    = achievement.ToString();

            if (SteamUserStats.SetAchievement(achievementId))
            {
                base.EarnAchievement(achievement, false);
            }
        }

        if (SteamUserStats.StoreStats())
            SaveGameManager.instance.SaveGameData();
    }

    public override void ClearAchievements()
    {
        base.ClearAchievements();

        string[] achievements   = System.Enum.GetNames(typeof(GameAchievement));
        foreach (string achievementKey in achievements)
        {
            SteamUserStats.ClearAchievement(achievementKey);
        }
    }
}
