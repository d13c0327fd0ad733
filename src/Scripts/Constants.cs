/*
 * Holds shared game constants and lookup helpers in a static class. It maps each ColorBuddyID to
 * its EpicColor and lists the puzzle pieces and color buddies used for backtracking. The helpers
 * convert scene names, level numbers, colors, power types and tools into localized strings, level
 * IDs, colors and drawing types. Most string lookups fall back to a general localization key when
 * they find no match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class Constants
{
    public static int maxHearts = 10;
    public static float cameraOffset = 0.005f;
    public static Color interactedColor = new Color(1f, 0.74901960784f, 0.74901960784f, 1.0f);

    /// <summary>
    /// 21 names, numbered Dev01 through Dev21.
    /// </summary>
    public static string[] DevStickmen = new string[21]{"Dev01", "Dev02", "Dev03", "Dev04", "Dev05", "Dev06", "Dev07", "Dev08", "Dev09", "Dev10", "Dev11", "Dev12", "Dev13", "Dev14", "Dev15", "Dev16", "Dev17", "Dev18", "Dev19", "Dev20", "Dev21"};

    /// <summary>
    /// Two colors per level for levels 1 to 7. GetColorBuddyFromID throws for any ID missing here,
    /// and GetChapterFromColor searches the values of this table.
    /// </summary>
    public static Dictionary<ColorBuddyID, EpicColor> LevelColors = new Dictionary<ColorBuddyID, EpicColor>() 
    {
        {ColorBuddyID.Level1x1, EpicColor.AirForceBlue},
        {ColorBuddyID.Level1x2, EpicColor.BlizzardBlue},
        {ColorBuddyID.Level2x1, EpicColor.LightPeach},
        {ColorBuddyID.Level2x2, EpicColor.DarkTurqoise},
        {ColorBuddyID.Level3x1, EpicColor.Purple},
        {ColorBuddyID.Level3x2, EpicColor.DarkRed},
        {ColorBuddyID.Level4x1, EpicColor.DarkBlue},
        {ColorBuddyID.Level4x2, EpicColor.OrangeYellow},
        {ColorBuddyID.Level5x1, EpicColor.HunterGreen},
        {ColorBuddyID.Level5x2, EpicColor.LightHunterGreen},
        {ColorBuddyID.Level6x1, EpicColor.LightGray},
        {ColorBuddyID.Level6x2, EpicColor.DarkGray},
        {ColorBuddyID.Level7x1, EpicColor.LightYellow},
        {ColorBuddyID.Level7x2, EpicColor.LightTurquoise},
    };

    public static List<PuzzlePieceID> backTrackPuzzlePieces = new List<PuzzlePieceID> 
    {
        PuzzlePieceID.Level1x1, 
        PuzzlePieceID.Level1x2, 
        PuzzlePieceID.Level2x1, 
        PuzzlePieceID.Level3x2, 
        PuzzlePieceID.Level4x2,
        PuzzlePieceID.Level5x2,
        PuzzlePieceID.Level6x1,
    };

    public static List<ColorBuddyID> backTrackColorBuddies = new List<ColorBuddyID>() 
    {
        ColorBuddyID.Level1x1, 
        ColorBuddyID.Level1x2, 
        ColorBuddyID.Level4x2, 
        ColorBuddyID.Level5x2, 
    };

    /// <summary>
    /// True only for Leaf, Wire, Egg, Rain and Ice.
    /// </summary>
    public static bool IsWorldDrawing(DrawingType type)
    {
        switch (type)
        {
            case DrawingType.Leaf:
            case DrawingType.Wire:
            case DrawingType.Egg:
            case DrawingType.Rain:
            case DrawingType.Ice:
                return true;
        }
        return false;
    }

    public static string GetChapterTitleFromLevel(int level)
    {
        // For example, level 3 builds "Chapter3Title".
        string key = "Chapter" + level + "Title";
        string value = Localization.Get(key);

        // A result equal to the key is treated as a missing entry, and the full game title is used
        // instead.
        if (key != value)
        {
            return value;
        }

        return Localization.Get("FullTitle");
    }

    public static string GetChapterFromLevelID(LevelID id)
    {
        // The enum's integer value picks the key, such as "Chapter" followed by that number.
        return Localization.Get("Chapter" + (int)id);
    }

    /// <summary>
    /// Needs an exact scene name, space included. Any other name gives the full title.
    /// </summary>
    public static string GetChapterTitleFromSceneName(string level)
    {
        switch (level)
        {
            case "Level 1":
                return Localization.Get("Chapter1Title");
            case "Level 2":
                return Localization.Get("Chapter2Title");
            case "Level 3":
                return Localization.Get("Chapter3Title");
            case "Level 4":
                return Localization.Get("Chapter4Title");
            case "Level 5":
                return Localization.Get("Chapter5Title");
            case "Level 6":
                return Localization.Get("Chapter6Title");
            case "Level 7":
                return Localization.Get("Chapter7Title");
            case "Level 8":
                return Localization.Get("Chapter8Title");
            case "LevelSelect":
                return Localization.Get("LevelSelect");
            case "SketchbookLevel":
                return Localization.Get("MysteryMarks");
        }

        return Localization.Get("FullTitle");
    }

    /// <summary>
    /// Any unlisted name, including a case difference, gives LevelID.Unknown.
    /// </summary>
    public static LevelID GetLevelIDFromSceneName(string level)
    {
        switch (level)
        {
            case "Level 1":
                return LevelID.Level1;
            case "Level 2":
                return LevelID.Level2;
            case "Level 3":
                return LevelID.Level3;
            case "Level 4":
                return LevelID.Level4;
            case "Level 5":
                return LevelID.Level5;
            case "Level 6":
                return LevelID.Level6;
            case "Level 7":
                return LevelID.Level7;
			case "Level 8":
				return LevelID.Level8;
        }

        return LevelID.Unknown;
    }

	/// <summary>
	/// Same name matching as above, with 0 for anything unlisted.
	/// </summary>
	public static int GetLevelIntFromSceneName(string level)
	{
		switch (level)
		{
		case "Level 1":
			return 1;
		case "Level 2":
			return 2;
		case "Level 3":
			return 3;
		case "Level 4":
			return 4;
		case "Level 5":
			return 5;
		case "Level 6":
			return 6;
		case "Level 7":
			return 7;
		case "Level 8":
			return 8;
		}

		return 0;
	}

    /// <summary>
    /// Reverse lookup from color to chapter: the first ID whose color matches sets the chapter. A
    /// color not in the table gives "Nowhere". "Unknown" is returned only for a matched ID outside
    /// the listed cases.
    /// </summary>
    public static string GetChapterFromColor(EpicColor color)
    {
        ColorBuddyID levelID = ColorBuddyID.Level1x1;
        bool foundColor = false;

        foreach (KeyValuePair<ColorBuddyID, EpicColor> entry in LevelColors)
        {
            if (entry.Value == color)
            {
                foundColor = true;
                levelID = entry.Key;
                break;
            }
        }

        if (foundColor)
        {
            switch (levelID)
            {
                case ColorBuddyID.Level1x1:
                case ColorBuddyID.Level1x2:
                    return Localization.Get("Chapter1");
                case ColorBuddyID.Level2x1:
                case ColorBuddyID.Level2x2:
                    return Localization.Get("Chapter2");
                case ColorBuddyID.Level3x1:
                case ColorBuddyID.Level3x2:
                    return Localization.Get("Chapter3");
                case ColorBuddyID.Level4x1:
                case ColorBuddyID.Level4x2:
                    return Localization.Get("Chapter4");
                case ColorBuddyID.Level5x1:
                case ColorBuddyID.Level5x2:
                    return Localization.Get("Chapter5");
                case ColorBuddyID.Level6x1:
                case ColorBuddyID.Level6x2:
                    return Localization.Get("Chapter6");
                case ColorBuddyID.Level7x1:
                case ColorBuddyID.Level7x2:
                    return Localization.Get("Chapter7");
            }
            return Localization.Get("Unknown");
        }

        return Localization.Get("Nowhere");
    }

    public static EpicColor GetColorBuddyFromID(ColorBuddyID id)
    {
        EpicColor color;
        // Throws instead of returning a default, so every requested ID must be in LevelColors.
        if (LevelColors.TryGetValue(id, out color))
        {
            return color;
        }

        throw new Exception("No color associated with the requested level id. Add the requested level id to Constants.LevelColors");
    }

    public static Color GetColorFromPowerType(PowerType powerType)
    {
        switch (powerType)
        {
            case PowerType.Blue:
                return EpicColors.PowerBlue;
            case PowerType.Red:
                return EpicColors.DamageRed;
            case PowerType.Green:
                return EpicColors.PowerGreen;
            case PowerType.Yellow:
                return EpicColors.Yellow;
            case PowerType.Orange:
                return EpicColors.PowerOrange;
            case PowerType.Any:
                return EpicColors.Gray;
        }

        // Any other power type gets white.
        return Color.white;
    }

    /// <summary>
    /// Only Key, Pickaxe and Sword map to a drawing. Other tools return false, with Stickman
    /// written only to satisfy the out parameter.
    /// </summary>
    public static bool GetDrawingTypeFromTool(ToolType toolType, out DrawingType drawingType)
    {
        switch (toolType)
        {
            case ToolType.Key:
                drawingType = DrawingType.Key;
                return true;
            case ToolType.Pickaxe:
                drawingType = DrawingType.Pickaxe;
                return true;
            case ToolType.Sword:
                drawingType = DrawingType.Sword;
                return true;
        }

        drawingType = DrawingType.Stickman;
        return false;
    }
}
