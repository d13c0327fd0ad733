/// <summary>
/// Declares no members, so it behaves exactly like AchievementService.
/// </summary>
public class AndroidAchievementService : AchievementService
{

}
