/*
 * Chooses one platform-specific notification service in the static constructor and exposes it as
 * instance. Only a subclass that overrides CreateNotification schedules anything; the base class,
 * used on unlisted platforms, ignores requests.
 */
using System;
using UnityEngine;

public class LocalNotificationService
{
	public static readonly LocalNotificationService instance;

	static LocalNotificationService()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			instance = new iOSLocalNotificationService();
			break;
		case RuntimePlatform.Android:
			instance = new AndroidLocalNotificationService();
			break;
		case RuntimePlatform.MetroPlayerARM:
		case RuntimePlatform.MetroPlayerX64:
		case RuntimePlatform.MetroPlayerX86:
			instance = new WindowsLocalNotificationService();
			break;
		default:
			instance = new LocalNotificationService();
			break;
		}
	}

	/// <summary>
	/// No-op default; the date and text are discarded.
	/// </summary>
	public virtual void CreateNotification(DateTime date, string text)
	{

	}

}
