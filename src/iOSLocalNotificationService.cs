using UnityEngine;

public class iOSLocalNotificationService : LocalNotificationService
{
	public iOSLocalNotificationService()
	{
	}
}
