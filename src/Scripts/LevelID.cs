// Order forced: Level1 = 1 .. Level8 = 8 because LevelTitle casts the scene number "Level n" to LevelID,
// Constants builds the key "Chapter" + (int)id, and saves store the value as int; Unknown = 0.
public enum LevelID
{
    Unknown = 0,
    Level1 = 1,
    Level2 = 2,
    Level3 = 3,
    Level4 = 4,
    Level5 = 5,
    Level6 = 6,
    Level7 = 7,
    Level8 = 8
}
