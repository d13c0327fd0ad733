// The plane a line's mesh is built in; XY (the default of Drawing._lineMeshType) is a flat drawing.
public enum LineMeshType
{
    XY,
    XZ,
    XYZ
}
