using UnityEngine;

// A straight piece of a line between two points, tested for intersections by DrawingUtilities.
public class LineSegment
{
    public Vector3 point1;
    public Vector3 point2;
}
