/// <summary>
/// Declares no members, so CreateNotification stays the base class's no-op on Android.
/// </summary>
public class AndroidLocalNotificationService : LocalNotificationService
{

}
