// The kinds of collectible shown as beads in the level book and in the first-collect drop-down.
public enum CollectibleType
{
    ColorBuddy,
    HeartPiece,
    Pencil,
    PuzzlePiece
}
