/*
 * Schedules an iOS local notification that shows the given text at the given date, through Unity's
 * iOS NotificationServices.
 */
using System;
using UnityEngine;
using UnityEngine.iOS;

public class iOSLocalNotificationService : LocalNotificationService
{
	public iOSLocalNotificationService()
	{
	}

	public override void CreateNotification(DateTime date, string text)
	{
		LocalNotification notification = new LocalNotification();
		notification.fireDate = date;
		notification.alertBody = text;
		NotificationServices.ScheduleLocalNotification(notification);
	}
}
