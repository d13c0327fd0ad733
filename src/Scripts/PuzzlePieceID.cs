// Order forced: saves store the value as int, and exactly these 14 values with no None, because EvilFriend
// counts a full collection as collectedPuzzlePieces.Count == Enum.GetValues(typeof(PuzzlePieceID)).Length.
// Names are built as "Level" + level + "x1"/"x2" and parsed with Enum.Parse.
public enum PuzzlePieceID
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
