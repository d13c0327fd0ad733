// The colours of the drawing palette: the starting colour and the 14 colour buddies' colours (Constants.LevelColors).
// Saved as ints (collectedColorBuddies), so values are only ever appended. None first: default(EpicColor) means
// "no colour" (InteractableObject.interactableColor unset, Interact's default argument, GetEnumFromColor of a non-palette colour).
public enum EpicColor
{
    None,
    Orange,
    AirForceBlue,
    BlizzardBlue,
    LightPeach,
    DarkTurqoise,
    Purple,
    DarkRed,
    DarkBlue,
    OrangeYellow,
    HunterGreen,
    LightHunterGreen,
    LightGray,
    DarkGray,
    LightYellow,
    LightTurquoise
}
