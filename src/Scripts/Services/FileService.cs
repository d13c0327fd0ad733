/*
 * Chooses one platform-specific storage service in the static constructor and exposes it as
 * instance. The base class keeps string values under keys in PlayerPrefs and opens URLs through
 * Unity; subclasses override the virtual members.
 */
using System;
using UnityEngine;

public class FileService
{
	public static readonly FileService instance;

	static FileService()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.IPhonePlayer:
			instance = new iOSFileService();
			break;
		case RuntimePlatform.Android:
			instance = new AndroidFileService();
			break;
		case RuntimePlatform.MetroPlayerARM:
		case RuntimePlatform.MetroPlayerX64:
		case RuntimePlatform.MetroPlayerX86:
		case RuntimePlatform.WP8Player:
			instance = new WindowsFileService();
			break;
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsEditor:
			instance = new SteamFileService();
			break;
		default:
			instance = new FileService();
			break;
		}
	}

	public virtual void Read(string key, Action<string> callback)
	{
		// The callback runs synchronously; a missing key yields an empty string.
		callback(PlayerPrefs.GetString(key));
	}

	public virtual void Write(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		// Save writes to disk at once, so the value survives a crash right after Write.
		PlayerPrefs.Save();
	}

	public virtual void Delete(string key)
	{
		// Unlike Write, this does not call Save.
		PlayerPrefs.DeleteKey(key);
	}

	public virtual bool OpenUrl(string url)
	{
		Application.OpenURL(url);
		// Always reports success.
		return true;
	}
}
