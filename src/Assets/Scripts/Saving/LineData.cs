using System;
using System.Collections.Generic;

// One saved line of a drawing (DrawingData.lines): written by Drawing.GetDrawingData, read back by
// Line.LoadLineData, stored by Json.cs under the keys thickness, color, points, zIndex, simplified.
[Serializable]
public struct LineData
{
    public List<Vector3Data> points;
    public Vector4Data color;
    public float thickness;
    public int zIndex;
    public bool simplified;
}
