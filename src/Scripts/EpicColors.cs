using System;
using System.Collections.Generic;
using UnityEngine;

// The game's colours: the palette (each EpicColor and the colour the player sees) and the named colours
// the drawings, deaths and power-ups use.
public static class EpicColors
{
    // Named colours; Orange, BlizzardBlue, Purple, DarkRed and DarkGray are also palette colours.
    public static readonly Color Orange = new Color(1f, 0.5f, 0f);
    public static readonly Color BlizzardBlue = new Color(0.67f, 0.9f, 0.93f);
    public static readonly Color Purple = new Color(0.5f, 0.18f, 0.62f);
    public static readonly Color DarkRed = new Color(0.55f, 0f, 0f);
    public static readonly Color DarkGray = new Color(0.25f, 0.25f, 0.25f);
    public static readonly Color White = new Color(1f, 1f, 1f);
    public static readonly Color Gray = new Color(0.5f, 0.5f, 0.5f);
    public static readonly Color Blue = new Color(0.2f, 0.4f, 0.9f);
    public static readonly Color Brown = new Color(0.4627451f, 0.33333334f, 0.2f);
    public static readonly Color Yellow = new Color(1f, 0.85f, 0f);
    public static readonly Color LightGreen = new Color(0.56f, 0.93f, 0.56f);
    public static readonly Color LightPurple = new Color(0.78f, 0.6f, 0.92f);
    public static readonly Color DamageRed = new Color(0.9f, 0.1f, 0.1f);
    public static readonly Color PowerBlue = new Color(0.2f, 0.6f, 1f);
    public static readonly Color PowerGreen = new Color(0.2f, 0.85f, 0.3f);
    public static readonly Color PowerOrange = new Color(1f, 0.6f, 0.1f);

    // Every palette colour in the order the colour picker shows them: the starting colour, then the buddies by chapter.
    public static readonly List<EpicColor> AvailableColors = new List<EpicColor>
    {
        EpicColor.Orange,
        EpicColor.AirForceBlue,
        EpicColor.BlizzardBlue,
        EpicColor.LightPeach,
        EpicColor.DarkTurqoise,
        EpicColor.Purple,
        EpicColor.DarkRed,
        EpicColor.DarkBlue,
        EpicColor.OrangeYellow,
        EpicColor.HunterGreen,
        EpicColor.LightHunterGreen,
        EpicColor.LightGray,
        EpicColor.DarkGray,
        EpicColor.LightYellow,
        EpicColor.LightTurquoise
    };

    // Colours the player has without finding a colour buddy. Orange is the colour DrawingManager starts with.
    public static readonly List<EpicColor> StartingColors = new List<EpicColor>
    {
        EpicColor.Orange
    };

    // Two colours are the same palette colour when each channel is within one 8-bit step (colours come back from saves).
    private const float MatchTolerance = 1f / 255f;

    public static Color GetColorFromEnum(EpicColor color)
    {
        switch (color)
        {
            case EpicColor.Orange: return Orange;
            case EpicColor.AirForceBlue: return new Color(0.36f, 0.54f, 0.66f);
            case EpicColor.BlizzardBlue: return BlizzardBlue;
            case EpicColor.LightPeach: return new Color(1f, 0.85f, 0.72f);
            case EpicColor.DarkTurqoise: return new Color(0f, 0.81f, 0.82f);
            case EpicColor.Purple: return Purple;
            case EpicColor.DarkRed: return DarkRed;
            case EpicColor.DarkBlue: return new Color(0.05f, 0.1f, 0.55f);
            case EpicColor.OrangeYellow: return new Color(1f, 0.7f, 0.25f);
            case EpicColor.HunterGreen: return new Color(0.21f, 0.37f, 0.23f);
            case EpicColor.LightHunterGreen: return new Color(0.42f, 0.6f, 0.44f);
            case EpicColor.LightGray: return new Color(0.8f, 0.8f, 0.8f);
            case EpicColor.DarkGray: return DarkGray;
            case EpicColor.LightYellow: return new Color(1f, 0.96f, 0.6f);
            case EpicColor.LightTurquoise: return new Color(0.45f, 0.93f, 0.78f);
        }

        // No colour: the plain white of an unlocked lock.
        return White;
    }

    // The palette colour the player drew with, or None when the colour is not a palette colour.
    public static EpicColor GetEnumFromColor(Color color)
    {
        foreach (EpicColor epicColor in AvailableColors)
        {
            Color paletteColor = GetColorFromEnum(epicColor);
            if (Math.Abs(paletteColor.r - color.r) <= MatchTolerance &&
                Math.Abs(paletteColor.g - color.g) <= MatchTolerance &&
                Math.Abs(paletteColor.b - color.b) <= MatchTolerance)
            {
                return epicColor;
            }
        }

        return EpicColor.None;
    }
}
