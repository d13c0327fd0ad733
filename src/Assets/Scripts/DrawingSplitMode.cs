// How Drawing.Complete splits a finished drawing into pieces. None first: a drawing is not split unless asked.
public enum DrawingSplitMode
{
    None,
    PerLine,
    LineAABB,
    ByInteractable,
    ByIntersection
}
