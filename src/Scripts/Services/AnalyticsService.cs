/*
 * Sends gameplay events to Unity Analytics, and on the platforms that isTuneEnabled lists, also to
 * MATSDK. A single static instance is used; Initialize starts the MATSDK session and sends a
 * gameStarted event carrying the player's drawing count. The share and use-drawing methods wrap
 * their MATSDK call in try/catch, so a failure there is logged and the Unity Analytics event still
 * goes out. Level events take their mission ID from the active scene name at call time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class AnalyticsService
{

    public static readonly AnalyticsService instance = new AnalyticsService();

    /// <summary>
    /// Re-evaluated on every access; true only for the listed mobile and Windows Store platforms.
    /// </summary>
    bool isTuneEnabled
    {
        get
        {
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                case RuntimePlatform.Android:
                case RuntimePlatform.MetroPlayerARM:
                case RuntimePlatform.MetroPlayerX64:
                case RuntimePlatform.MetroPlayerX86:
                case RuntimePlatform.WP8Player:
                    return true;
                default:
                    return false;
            }
        }
    }

    public void Initialize()
	{
        if (isTuneEnabled)
        {
            MATSDK.MATBinding.Init("YOUR_ADVERTISER_ID", "YOUR_CONVERSION_KEY");
            MATSDK.MATBinding.MeasureSession();
            MATSDK.MATBinding.CheckForDeferredDeeplinkWithTimeout(3000);
        }

		// Sent on every platform, whatever isTuneEnabled returns.
		Analytics.CustomEvent("gameStarted", new Dictionary<string, object>
		{
			{ "userDrawings", GetDrawingCount() }
		});
	}

    int GetDrawingCount()
    {
        // Adds up the five saved drawing collections, counting a null one as 0; 3 keys, 2 swords
        // and null others give 5. Any exception is logged and gives 0 so Initialize still sends
        // its event.
        try
        {
            var saveGameManager = SaveGameManager.instance;

            int count = 0;
            count += saveGameManager.keys != null ? saveGameManager.keys.Count : 0;
            count += saveGameManager.stickmen != null ? saveGameManager.stickmen.Count : 0;
            count += saveGameManager.swords != null ? saveGameManager.swords.Count : 0;
            count += saveGameManager.pickaxes != null ? saveGameManager.pickaxes.Count : 0;
            count += saveGameManager.friends != null ? saveGameManager.friends.Count : 0;
            return count;
        }
        catch (Exception ex)
        {
            Debug.Log("Error Getting Drawing Count: " + ex);
            return 0;
        }
    }

    public void ShareDrawing(DrawingData drawing)
    {
        if (isTuneEnabled)
        {
            // A MATSDK failure is logged, and the Unity Analytics event below is still sent.
            try
            {
                MATSDK.MATBinding.MeasureEvent("share");
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

		// Both share methods use the event name "share"; the action value tells a direct share
		// from a community share.
		Analytics.CustomEvent("share", new Dictionary<string, object>
		{
			{ "action", "shareDrawing" },
			{ "drawingType", drawing.type.ToString() }
		});
	}

	public void ShareDrawingCommunity(DrawingData drawing)
	{
        if (isTuneEnabled)
        {
            try
            {
                MATSDK.MATBinding.MeasureEvent("share");
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        Analytics.CustomEvent("share", new Dictionary<string, object>
		{
			{ "action", "shareDrawingCommunity" },
			{ "drawingType", drawing.type.ToString() }
		});
	}

	public void UseDrawing(DrawingData drawing)
    {
        if (isTuneEnabled)
        {
            try
            {
                MATSDK.MATBinding.MeasureEvent("useDrawing");
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        Analytics.CustomEvent("useDrawing", new Dictionary<string, object>
		{
			{ "drawingType", drawing.type.ToString() }
		});
	}

	public void TrackLevel()
	{
		// The mission ID is whatever scene is active when this is called.
		var level = SceneManager.GetActiveScene().name;

        Analytics.CustomEvent("missionStarted", new Dictionary<string, object>
        {
            { "missionID", level }
        });
    }

	public void TrackLevelCompleted()
	{
		var level = SceneManager.GetActiveScene().name;

		// MATSDK gets level_achieved only on enabled platforms; missionCompleted goes to Unity
		// Analytics everywhere.
		if (isTuneEnabled)
		{
			MATSDK.MATBinding.MeasureEvent(new MATSDK.MATEvent
			{
				name = "level_achieved",
				attribute1 = level
			});
		}
        
        Analytics.CustomEvent("missionCompleted", new Dictionary<string, object>
        {
            {"missionID", level}
        });
    }

	public void PencilCollected(DrawingType type)
	{
        // Reported to Unity Analytics only, with no MATSDK event.
        Analytics.CustomEvent("collectPencil", new Dictionary<string, object>
        {
            { "drawingType", type.ToString() }
        });
    }
}
