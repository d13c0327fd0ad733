/*
 * Defines the plain data held in a player save: settings, selected drawing indices, progress
 * flags, collected items, seen cutscenes and timestamps. It also defines a serializable drawing
 * record, purchase flags, and float-only vector structs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SaveData
{
	public DrawingType selectedSketchbookTab;
	public ToolType selectedTool;
	/// <summary>
	/// Each selected index is read by drawing type through GetIndexOfSelected.
	/// </summary>
	public short selectedKey;
	public short selectedPickaxe;
	public short selectedStickman;
	public short selectedFriend;
	public short selectedSword;
	public GraphicsLevel graphicsLevel;
	public float musicVolume = 0.75f;
	public float soundVolume = 1f;

	public int levelsUnlocked;  //How many LEVELS are unlocked, not scenes in those levels
    public int lastLevel = 1;
    public int timesOpened = 0;

    public List<DrawingType> collectedPencils = new List<DrawingType>();
    public List<LevelID> collectedHeartCrystals = new List<LevelID>();
	public List<PuzzlePieceID> collectedPuzzlePieces = new List<PuzzlePieceID>();
    public List<EpicColor> collectedColorBuddies = new List<EpicColor>();

    public bool introComplete = false;
    public bool sharingExplained = false;
    public bool hasShared = false;
	public bool sketchbookCollected = false;
	public bool sketchbookTutorialShown = false;
    public bool friendSaved = false;
    public bool evilDefeated = false;
    public bool collectionsComplete = false;

    public List<string> cutscenesSeen = new List<string>();
    public List<string> collectedSecretStickmen = new List<string>();
    public List<LevelID> collectedDevStickmenLevels = new List<LevelID>();
    public List<GameAchievement> collectedAchievements = new List<GameAchievement>();

	public int currentLanguage;
	public DateTime lastAdShown = DateTime.MinValue;
	public DateTime lastCheckedForAchievements;

    /// <summary>
    /// Pickaxe, Key, Sword, Stickman and Friend map to their own field; any other type returns 0.
    /// </summary>
    public short GetIndexOfSelected(DrawingType type)
    {
        switch (type)
        {
            case DrawingType.Pickaxe:
                return selectedPickaxe;
            case DrawingType.Key:
                return selectedKey;
            case DrawingType.Sword:
                return selectedSword;
            case DrawingType.Stickman:
                return selectedStickman;
            case DrawingType.Friend:
                return selectedFriend;
            default:
                return 0;
        }
    }
}

[Serializable]
public struct DrawingData
{
	public DrawingType type;
	public string name;
	public List<LineData> lines;
	public DateTime lastModified;

    public string GetKey()
    {
        // Joins type, name, line count and the date text with no separators; for example, a Key
        // named door with 3 lines gives "Keydoor3" followed by the date. The date follows the
        // current culture's format, and lines must not be null.
        return type.ToString() + name + lines.Count.ToString() + lastModified.ToString();
    }
};

[Serializable]
public class PurchaseData
{
    public bool fullGameUnlocked = true;
    public bool fullDrawnBelowUnlocked = false;
}

/// <summary>
/// Holds the three components of a vector as plain float fields.
/// </summary>
public struct Vector3Data
{
	public float x;
	public float y;
	public float z;
	public Vector3Data(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}
}

public struct Vector4Data
{
	public float x;
	public float y;
	public float z;
	public float w;

	/// <summary>
	/// Takes w first, then x, y and z; new Vector4Data(1, 0, 0, 0) sets w to 1 and the rest to 0.
	/// </summary>
	public Vector4Data(float w, float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}
}
