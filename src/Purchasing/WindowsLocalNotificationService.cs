/*
 * Windows notification service that adds nothing to the base LocalNotificationService behavior.
 */
using UnityEngine;

public class WindowsLocalNotificationService : LocalNotificationService
{
	public WindowsLocalNotificationService()
	{
	}
}
