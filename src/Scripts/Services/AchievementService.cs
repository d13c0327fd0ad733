/*
 * Chooses one platform-specific achievement service in the static constructor and exposes it as
 * instance. The base class keeps achievements in the save data through SaveGameManager and
 * simulates sign-in locally; subclasses override the virtual members. Android, like any unlisted
 * platform, gets the base class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementService
{
	public static readonly AchievementService instance;

	public bool isLoggedIn;
	public bool declinedSignIn;
	public Action refreshButtonCallback;

	static AchievementService()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			instance = new iOSAchievementService();
			break;
		case RuntimePlatform.Android:
			instance = new AchievementService();
			break;
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
			instance = new SteamAchievementService();
			break;
		default:
			instance = new AchievementService();
			break;
		}
	}

	public virtual bool AutoLogin
	{
		get { return false; }
	}

	public virtual bool CanSignOut
	{
		get { return false; }
	}

	public virtual void Initialize()
	{
		// A missing key returns an empty string, so the flag is true only when "1" was stored.
		declinedSignIn = PlayerPrefs.GetString("DeclinedSignIn") == "1";
	}

	public virtual void EarnAchievement(GameAchievement achievement, bool save = true)
	{
		// Already collected achievements are skipped, so each one is recorded at most once.
		if (!SaveGameManager.instance.saveData.collectedAchievements.Contains(achievement))
		{
			SaveGameManager.instance.EarnAchievement(achievement, save);
		}
	}

	public virtual void EarnAchievements(List<GameAchievement> achivements)
	{
		// When not logged in the whole batch is dropped, whereas a single EarnAchievement has no
		// login check.
		if (isLoggedIn)
		{
			foreach (GameAchievement achievement in achivements)
			{
				EarnAchievement(achievement);
			}
		}
	}

	public virtual void SignOut(Action onFinished)
	{
		isLoggedIn = false;
		// Completes synchronously; passing a null onFinished throws.
		onFinished();
	}

	public virtual void SignIn(Action onFinished)
	{
		isLoggedIn = true;
		onFinished();
	}

	public virtual void OpenAchievements()
	{
		Debug.Log("OPEN ACHIEVEMENTS");
	}

	public virtual void ClearAchievements()
	{
		// Clears the collected list and saves right away so the empty list persists.
		SaveGameManager.instance.saveData.collectedAchievements.Clear();
		SaveGameManager.instance.SaveGameData();
	}
}
