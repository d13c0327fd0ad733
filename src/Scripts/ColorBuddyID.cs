// Names forced: LevelManager and UIChapterCompleteDropDown parse "Level" + chapter + "x1"/"x2" into this enum.
public enum ColorBuddyID
{
    Level1x1,
    Level1x2,
    Level2x1,
    Level2x2,
    Level3x1,
    Level3x2,
    Level4x1,
    Level4x2,
    Level5x1,
    Level5x2,
    Level6x1,
    Level6x2,
    Level7x1,
    Level7x2
}
