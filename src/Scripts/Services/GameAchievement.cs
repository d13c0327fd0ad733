// Names forced: SteamAchievementService uses achievement.ToString() / Enum.GetNames as the Steam achievement ids.
// Saved as ints in collectedAchievements, so values are only ever appended (main game, then Drawn Below).
public enum GameAchievement
{
    FirstColorBuddy,
    FirstPuzzlePiece,
    FirstHeartContainer,
    BeatFirstBoss,
    DefeatEvilInk,
    SaveFriend,
    ShareADrawing,
    BacktrackForItem,
    CollectionComplete,
    DrawnBelowAllItems,
    DrawnBelowAllMap,
    DrawnBelowGauntlet,
    DrawnBelowBushBossNoDamage,
    DrawnBelowDragonBossNoDamage,
    DrawnBelowFinalFinalBoss,
    DrawnBelowHardcore,
    DrawnBelowNoHearts,
    DrawnBelowSpeedRun
}
