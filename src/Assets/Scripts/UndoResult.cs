// Result of Drawing.Undo.
public enum UndoResult
{
    UndoFailed,
    LineRemoved,
    FinalLineRemoved
}
