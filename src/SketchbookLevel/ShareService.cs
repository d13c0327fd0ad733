using System;
using System.Collections;
using UnityEngine;

/* ShareService shares from the sketchbook: the drawing selected in the open tab goes to the sharing server through
SharingService (a link to send, or the community gallery's submit page); screenShot holds the screenshot that
GameScreen.CaptureScreen took just before. The first successful share after the game explained sharing earns the
thank-you stickman (GameScreen.FirstTimeShare). */
public class ShareService
{
	public static readonly ShareService instance = new ShareService();

	public Texture2D screenShot;

	private ShareService()
	{
	}

	public void ShareScreenShot(DrawingType type, Action<Exception> errorCallback)
	{
		DrawingData drawing;
		if(GetDrawing(type, errorCallback, out drawing))
		{
			GameScreen.instance.StartCoroutine(Share(failed => SharingService.instance.Share(drawing, failed), errorCallback));
		}
	}

	public void ShareScreenShotToCommunity(DrawingType type, Action<Exception> errorCallback)
	{
		DrawingData drawing;
		if(GetDrawing(type, errorCallback, out drawing))
		{
			GameScreen.instance.StartCoroutine(Share(failed => SharingService.instance.ShareCommunity(drawing, failed), errorCallback));
		}
	}

	private bool GetDrawing(DrawingType type, Action<Exception> errorCallback, out DrawingData drawing)
	{
		if(!SaveGameManager.instance.GetSelectedData(out drawing, type))
		{
			if(errorCallback != null)
			{
				errorCallback(new Exception("No " + type + " drawing selected to share"));
			}
			return false;
		}
		return true;
	}

	private IEnumerator Share(Func<Action<Exception>, IEnumerable> share, Action<Exception> errorCallback)
	{
		bool failed = false;
		foreach(object step in share(exc => {
			failed = true;
			if(errorCallback != null)
			{
				errorCallback(exc);
			}
		}))
		{
			yield return step;
		}

		var saveData = SaveGameManager.instance.saveData;
		if(!failed && saveData.sharingExplained && !saveData.hasShared && GameScreen.instance)
		{
			GameScreen.instance.StartCoroutine(GameScreen.instance.FirstTimeShare());
		}
	}
}
