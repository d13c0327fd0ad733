/*
 * Fills the chapter-complete drop-down with the current level's collectible tallies from save data
 * before showing it, and sends Continue or the back button to the next scene. The level number
 * comes from the active scene name. Only levels 1 to 8 update the heart, color buddy and puzzle
 * rows; any other scene shows the drop-down with whatever those widgets already hold.
 */
using UnityEngine;

/* UIChapterCompleteDropDown manages the drop-down there after beating the level. */
public class UIChapterCompleteDropDown : UIDropDown
{
	/// <summary>
	/// This is set in Awake and cleared in OnDestroy.
	/// </summary>
	public static UIChapterCompleteDropDown instance;

	public UISprite puzzleSprite;
	public UILabel puzzleLabel;
	public UISprite colorBuddySprite;
	public UILabel colorBuddyLabel;
	public UISprite heartSprite;
	public UILabel heartLabel;
	
	/// <summary>
	/// Each collectible kind has a full-colour and a brown icon, and brown is used unless the
	/// level's full count is collected.
	/// </summary>
	private string _colorBuddyName = "icon_colorbuddy";
	private string _colorBuddyBrownName = "icon_colorbuddy_brown";
	private string _heartName = "icon_heart";
	private string _heartBrownName = "icon_heart_brown";
	private string _puzzleName = "icon_puzzlepiece";
	private string _puzzleNameBrown = "icon_puzzlepiece_brown";

	protected override void Awake()
	{
		instance = this;
		base.Awake();
	}
	
	public override void Show()
	{
		if(!GameScreen.instance.gameObject.activeInHierarchy)
		{
			// GameScreen is activated if inactive before the drop-down is shown.
			GameScreen.instance.gameObject.SetActive(true);
		}

		string levelName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
		int level = Constants.GetLevelIntFromSceneName(levelName);
		// For basic levels
		if(level > 0 && level < 9)
		{
			LevelID levelID = Constants.GetLevelIDFromSceneName(levelName);

			// Update gameplay collectibles
			if(SaveGameManager.instance.saveData.collectedHeartCrystals.Contains(levelID))
			{
				heartLabel.text = "1/1";
				heartSprite.spriteName = _heartName;
			}
			else
			{
				heartLabel.text = "0/1";
				heartSprite.spriteName = _heartBrownName;
			}

			int colorBuddyCount = 0;
			// Enum names are built as "Level" plus the number plus "x1" or "x2", so level 3 gives
			// "Level3x1". Enum.Parse throws if the enum has no such name.
			EpicColor orange = Constants.GetColorBuddyFromID((ColorBuddyID)System.Enum.Parse(typeof(ColorBuddyID), "Level" + level + "x1"));
			if(SaveGameManager.instance.saveData.collectedColorBuddies.Contains(orange))
			{
				colorBuddyCount++;
			}
			EpicColor green = Constants.GetColorBuddyFromID((ColorBuddyID)System.Enum.Parse(typeof(ColorBuddyID), "Level" + level + "x2"));
			if(SaveGameManager.instance.saveData.collectedColorBuddies.Contains(green))
			{
				colorBuddyCount++;
			}

			colorBuddyLabel.text = colorBuddyCount + "/2";
			// Only 2 of 2 switches to the full-colour icon; 1 of 2 still shows brown.
			if(colorBuddyCount == 2)
			{
				colorBuddySprite.spriteName = _colorBuddyName;
			}
			else
			{
				colorBuddySprite.spriteName = _colorBuddyBrownName;
			}

			int puzzleCount = 0;
			PuzzlePieceID pc1 = (PuzzlePieceID)System.Enum.Parse(typeof(PuzzlePieceID), "Level" + level + "x1");
			if(SaveGameManager.instance.saveData.collectedPuzzlePieces.Contains(pc1))
			{
				puzzleCount++;
			}
			PuzzlePieceID pc2 = (PuzzlePieceID)System.Enum.Parse(typeof(PuzzlePieceID), "Level" + level + "x2");
			if(SaveGameManager.instance.saveData.collectedPuzzlePieces.Contains(pc2))
			{
				puzzleCount++;
			}

			puzzleLabel.text = puzzleCount + "/2";
			if(puzzleCount == 2)
			{
				puzzleSprite.spriteName = _puzzleName;
			}
			else
			{
				puzzleSprite.spriteName = _puzzleNameBrown;
			}
		}

		base.Show();
	}

	public void Continue()
	{
		// Continue leads to the sketchbook level until the sketchbook has been collected, and to
		// level select after that.
		if(SaveGameManager.instance.saveData.sketchbookCollected)
		{
			SceneLoader.Load("LevelSelect");
		}
		else
		{
			SceneLoader.Load("SketchbookLevel");
		}
	}

	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// The back button acts the same as Continue.
	/// </summary>
	protected override void OnBackButton()
	{
		Continue();
	}
}
