/*
 * Static 2D geometry helpers for Unity vectors: angles and near-collinearity, squared distance,
 * rectangle union and merging, segment and polyline intersection, a rectangle–segment overlap
 * test, a convex hull, a fan mesh, rotation about a pivot, and line simplification. The polyline
 * searches first test whether the two lines' meshBounds2d overlap. They then walk consecutive
 * abstractPoints as LineSegments and pass each pair to SegmentIntersect2D. Passing useZ to these
 * methods makes them work in the XZ plane by putting z in the y slot. SimplifyLineData builds on
 * ShouldMergeOnLine, which builds on AngleBetweenPoints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DrawingUtilities {
	/// <summary>
	/// Direction from point1 to point2 in radians, taken from Atan2 of dy over dx; for example
	/// (0,0) to (1,1) gives π/4.
	/// </summary>
	public static float AngleBetweenPoints(Vector2 point1, Vector2 point2) {
		float angle = 0;
		angle = Mathf.Atan2((point2.y - point1.y),(point2.x - point1.x));
		return angle;
	}
	/// <summary>
	/// Vector3 overload that ignores z, so the angle is measured in the XY plane only.
	/// </summary>
	public static float AngleBetweenPoints(Vector3 point1, Vector3 point2) {
		float angle = 0;
		angle = Mathf.Atan2((point2.y - point1.y),(point2.x - point1.x));
		return angle;
	}
	/// <summary>
	/// Compares the direction mid→max with the direction min→max and reports whether they differ by
	/// less than intolerance degrees. Example: min (0,0), mid (1,0.01), max (2,0) gives about
	/// -0.57° against 0°, which is under 2, so true. The difference is not wrapped, so directions
	/// just either side of ±180° count as far apart.
	/// </summary>
	public static bool ShouldMergeOnLine(Vector3 pointMin, Vector3 pointMid, Vector3 pointMax, float intolerance = 2) {
		float angle1 = 0;
		float angle2 = 0;
		angle1 = AngleBetweenPoints( pointMid,pointMax);
		angle2 = AngleBetweenPoints( pointMin,pointMax);
		return Mathf.Abs(angle1 - angle2) < intolerance * Mathf.Deg2Rad;
	}
	/// <summary>
	/// Extension method giving the squared 3D distance without a square root; compare it against
	/// squared thresholds.
	/// </summary>
	public static float DistanceSquared (this Vector3 point1, Vector3 point2) {
		return ((point2.x-point1.x)*(point2.x-point1.x)+ (point2.y-point1.y)*(point2.y-point1.y)+(point2.z-point1.z)*(point2.z-point1.z));
	}
	/// <summary>
	/// Smallest rectangle containing both inputs. Example: (0,0,2,2) and (1,1,3,3) give x 0..4 and
	/// y 0..4.
	/// </summary>
	public static Rect MergeRectangle (Rect rectangle1, Rect rectangle2) {
		float yMin = (rectangle1.yMin < rectangle2.yMin) ? rectangle1.yMin : rectangle2.yMin;
		float yMax = (rectangle1.yMax > rectangle2.yMax) ? rectangle1.yMax : rectangle2.yMax;
		float xMin = (rectangle1.xMin < rectangle2.xMin) ? rectangle1.xMin : rectangle2.xMin;
		float xMax = (rectangle1.xMax > rectangle2.xMax) ? rectangle1.xMax : rectangle2.xMax;
		Rect newRectangle = new Rect();
		newRectangle.yMin = yMin;
		newRectangle.yMax = yMax;
		newRectangle.xMin = xMin;
		newRectangle.xMax = xMax;
		return newRectangle;
	}
	/// <summary>
	/// Works in place on the caller's list and returns that same instance. Passes repeat until one
	/// full pass makes no merge. Each merge stores the union at i and removes the absorbed
	/// rectangle by value. j is not advanced after a removal, so the element that shifted into slot
	/// j is checked next.
	/// </summary>
	public static List<Rect> MergeRectangles (List<Rect> rectangles) {
		List<Rect> originalList = rectangles;
		bool flip;
		do {
			flip = false;
			for (int i = 0; i < originalList.Count; i++) {
				Rect rectangle1;
				Rect rectangle2;
				rectangle1 = originalList[i];
				for (int j = 0; j < originalList.Count;) {
					rectangle2 = originalList[j];
					// Skips comparing a rectangle with itself or with an identical copy.
					if (rectangle1 != rectangle2) {
						if (rectangle1.Overlaps(rectangle2)) {
							rectangle1 = MergeRectangle(rectangle1,rectangle2);
							originalList[i] = rectangle1;
							originalList.Remove(rectangle2);
							flip =  true;
							// A removal before i shifts the grown rectangle one slot left, so i
							// follows it.
							if (i > j) {
								i--;
							}
							continue;
						}
					}
					j++;
				}
			}
		} while(flip);
		return originalList;
	}
	/// <summary>
	/// Searches every pair of lines once, including each line against itself, and collects every
	/// crossing point between their segments. Pairs whose meshBounds2d do not overlap are skipped
	/// before any segment work.
	/// </summary>
	public static List<Vector3> FindIntersectionPoints2D (List<Line> lines, bool useZ) {
		List<Vector3> list = new List<Vector3>();
		for (int i = 0; i < lines.Count; i++) {
			Line line1 = lines[i];
			
			for (int j = i; j < lines.Count; j++) {
				
				Line line2 = lines[j];
				if (!line1.meshBounds2d.Overlaps(line2.meshBounds2d)) {
					continue;
				}
				for (int k = 0; k < line1.abstractPoints.Count-1; k++) {
					LineSegment segment1 = new LineSegment();
					segment1.point1 = line1.abstractPoints[k];
					segment1.point2 = line1.abstractPoints[k+1];
					// For a line tested against itself, n starts after k, so each segment pair is
					// tried once and no segment meets itself.
					int newK = (j == i) ? k+1 : 0;
					for (int n = newK; n < line2.abstractPoints.Count-1; n++) {
						LineSegment segment2 = new LineSegment();
						segment2.point1 = line2.abstractPoints[n];
						segment2.point2 = line2.abstractPoints[n+1];
						if (j == i) {
							// Neighbouring segments of one line share a vertex and would report it
							// as a crossing, so any pair with a shared endpoint is skipped.
							if (segment1.point1 == segment2.point1 || segment1.point1 == segment2.point2 || 
							    segment1.point2 == segment2.point1 || segment1.point2 == segment2.point2) continue;
						}
						Vector3 intersectionPoint;
						if (DrawingUtilities.SegmentIntersect2D(segment1,segment2, out intersectionPoint,useZ)) {
							list.Add(intersectionPoint);
						}
					}
				}
			}
		}
		return list;
	}
	//Note this method will find them between descrete lines so a line cannot intersect itself.
	public static List<Vector3> FindIntersectionPoints2D (Line line1, Line line2, bool useZ) {
		List<Vector3> list = new List<Vector3>();
		// Returns null rather than an empty list when the bounds do not overlap, so callers must
		// handle both null and empty.
		if (!line1.meshBounds2d.Overlaps(line2.meshBounds2d)) {
			return null;
		}
		
		for (int k = 0; k < line1.abstractPoints.Count-1; k++) {
			LineSegment segment1 = new LineSegment();
			segment1.point1 = line1.abstractPoints[k];
			segment1.point2 = line1.abstractPoints[k+1];
			for (int n = 0; n < line2.abstractPoints.Count-1; n++) {
				LineSegment segment2 = new LineSegment();
				segment2.point1 = line2.abstractPoints[n];
				segment2.point2 = line2.abstractPoints[n+1];
				Vector3 intersectionPoint;
				if (DrawingUtilities.SegmentIntersect2D(segment1,segment2, out intersectionPoint,useZ)) {
					list.Add(intersectionPoint);
				}
			}
		}
		
		return list;
	}
	/// <summary>
	/// Boolean form of the pair search: it stops at the first crossing pair and never computes the
	/// point.
	/// </summary>
	public static bool Intesects2d (Line line1, Line line2, bool useZ) {
		if (!line1.meshBounds2d.Overlaps(line2.meshBounds2d)) {
			return false;
		}
		
		for (int k = 0; k < line1.abstractPoints.Count-1; k++) {
			LineSegment segment1 = new LineSegment();
			segment1.point1 = line1.abstractPoints[k];
			segment1.point2 = line1.abstractPoints[k+1];
			for (int n = 0; n < line2.abstractPoints.Count-1; n++) {
				LineSegment segment2 = new LineSegment();
				segment2.point1 = line2.abstractPoints[n];
				segment2.point2 = line2.abstractPoints[n+1];
				if (DrawingUtilities.SegmentIntersect2D(segment1,segment2, useZ)) {
					return true;
				}
			}
		}
		
		return false;
	}
	/// <summary>
	/// Parametric segment intersection. First it rejects pairs whose x or y extents do not overlap.
	/// It then solves p0 + (s/t)·s1 = p2 + (u/t)·(p3−p2), with s2 taken as p2−p3. t is the cross
	/// product of the directions; t of 0 (parallel or collinear) returns false. Example:
	/// (0,0)-(2,2) against (0,2)-(2,0) gives s=-4, t=-8, u=-4, so both ratios are 0.5 and the point
	/// is (1,1).
	/// </summary>
	public static bool SegmentIntersect2D(LineSegment segment1, LineSegment segment2, out Vector3 intersection,bool useZ) {
		intersection = new Vector3();
		Vector2 p0 = (Vector2)segment1.point1;
		Vector2 p1 = (Vector2)segment1.point2;
		Vector2 p2 = (Vector2)segment2.point1;
		Vector2 p3 = (Vector2)segment2.point2;
		// Projects onto the XZ plane by using z as the second coordinate.
		if (useZ) {
			p0.y = segment1.point1.z;
			p1.y = segment1.point2.z;
			p2.y = segment2.point1.z;
			p3.y = segment2.point2.z;
		}
		
		float s1_x, s1_y, s2_x, s2_y, minx, maxx, miny, maxy;
		s1_x = p1.x - p0.x;
		s1_y = p1.y - p0.y;
		s2_x = p2.x - p3.x;
		s2_y = p2.y - p3.y;
		
		if (s1_x < 0) {
			minx = p1.x;
			maxx = p0.x;
		}
		else {
			maxx = p1.x;
			minx = p0.x;
		}
		// Because s2 runs from p3 to p2, a positive s2_x means p3 holds the smaller x.
		if (s2_x > 0) {
			if (maxx < p3.x || p2.x < minx) {
				return false;
			}
		}
		else {
			if (maxx < p2.x || p3.x < minx) {
				return false;
			}
		}
		
		s1_y = p1.y - p0.y;
		s2_y = p2.y - p3.y;
		if (s1_y < 0) {
			miny = p1.y;
			maxy = p0.y;
		}
		else {
			maxy = p1.y;
			miny = p0.y;
		}
		if (s2_y > 0) {
			if (maxy < p3.y || p2.y < miny) {
				return false;
			}
		}
		else {
			if (maxy < p2.y || p3.y < miny) {
				return false;
			}
		}
		
		float s3_x, s3_y, s, t, u;
		s3_x = p0.x - p2.x;
		s3_y = p0.y - p2.y;
		s = s2_y * s3_x;
		s -= s2_x * s3_y;
		t = s1_y * s2_x;
		t -= s1_x * s2_y;
		
		// Collinear overlapping segments also land here and count as not intersecting.
		if (t == 0 ) return false;
		// Requires 0 ≤ s/t ≤ 1, tested by comparing against t's sign so no division is needed.
		if ( t > 0) {
			if (s < 0 || s > t) {
				return false;
			}
		}
		else { //t < 0
			if (s > 0 || s < t) {
				return false;
			}
		}
		
		// u/t is the parameter along the second segment and must also lie in [0,1].
		u = s1_x * s3_y;
		u -= s1_y * s3_x;
		if (t > 0) {
			if (u < 0 || u > t) {
				return false;
			}
		}
		else { //t < 0
			if (u > 0 || u < t) {
				return false;
			}
		}
		
		// Only the two projected coordinates are solved. The third is copied from segment1's first
		// point: y in useZ mode, z otherwise.
		float numer = s * s1_x;
		intersection.x = p0.x + (numer / t);
		numer = s * s1_y;
		if (useZ) {
			intersection.y = segment1.point1.y; 
			intersection.z = p0.y + (numer / t);
		}
		else {
			intersection.y = p0.y + (numer / t);
			intersection.z = segment1.point1.z;
		}
		return true;
	}
	
	/// <summary>
	/// Same tests as the overload above, without the out point; this is the overload Intesects2d
	/// uses.
	/// </summary>
	public static bool SegmentIntersect2D(LineSegment segment1, LineSegment segment2, bool useZ) {
		Vector2 p0 = (Vector2)segment1.point1;
		Vector2 p1 = (Vector2)segment1.point2;
		Vector2 p2 = (Vector2)segment2.point1;
		Vector2 p3 = (Vector2)segment2.point2;
		if (useZ) {
			p0.y = segment1.point1.z;
			p1.y = segment1.point2.z;
			p2.y = segment2.point1.z;
			p3.y = segment2.point2.z;
		}
		
		float s1_x, s1_y, s2_x, s2_y, minx, maxx, miny, maxy;
		s1_x = p1.x - p0.x;
		s1_y = p1.y - p0.y;
		s2_x = p2.x - p3.x;
		s2_y = p2.y - p3.y;
		
		if (s1_x < 0) {
			maxx = p0.x;
			minx = p1.x;
		}
		else {
			minx = p0.x;
			maxx = p1.x;
		}
		
		if (s2_x > 0) {
			if (maxx < p3.x || p2.x < minx) {
				return false;
			}
		}
		else {
			if (maxx < p2.x || p3.x < minx) {
				return false;
			}
		}
		
		s1_y = p1.y - p0.y;
		s2_y = p2.y - p3.y;
		if (s1_y < 0) {
			maxy = p0.y;
			miny = p1.y;
		}
		else {
			miny = p0.y;
			maxy = p1.y;
		}
		if (s2_y > 0) {
			if (maxy < p3.y || p2.y < miny) {
				return false;
			}
		}
		else {
			if (maxy < p2.y || p3.y < miny) {
				return false;
			}
		}
		
		float s3_x, s3_y, s, t, u;
		s3_x = p0.x - p2.x;
		s3_y = p0.y - p2.y;
		s = s2_y * s3_x;
		s -= s2_x * s3_y;
		t = s1_y * s2_x;
		t -= s1_x * s2_y;
		
		if (t == 0 ) return false;
		if ( t > 0) {
			if (s < 0 || s > t) {
				return false;
			}
		}
		else {
			if (s > 0 || s < t) {
				return false;
			}
		}
		
		u = s1_x * s3_y;
		u -= s1_y * s3_x;
		if (t > 0) {
			if (u < 0 || u > t) {
				return false;
			}
		}
		else {
			if (u > 0 || u < t) {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// First rejects when both endpoints lie beyond the same rectangle edge. It then evaluates the
	/// line's implicit equation at the four corners; if every corner is strictly on one side, the
	/// line misses the rectangle. A corner exactly on the line gives 0 and counts as overlap.
	/// </summary>
	public static bool RectangleOverlapLineSegment(Rect rectangle, Vector2 point1, Vector2 point2) {

		if (point1.x > rectangle.xMax && point2.x > rectangle.xMax) {
			return false;
		}
		if (point1.x < rectangle.xMin && point2.x < rectangle.xMin) {
			return false;
		}
		if (point1.y > rectangle.yMax && point2.y > rectangle.yMax) {
			return false;
		}
		if (point1.y < rectangle.yMin && point2.y < rectangle.yMin) {
			return false;
		}
		
		float m1 = (point2.y - point1.y) * rectangle.xMin + (point1.x - point2.x) * rectangle.yMax + (point2.x*point1.y - point1.x*point2.y);
		float m2 = (point2.y - point1.y) * rectangle.xMax + (point1.x - point2.x) * rectangle.yMax + (point2.x*point1.y - point1.x*point2.y);
		float m3 =  (point2.y - point1.y) * rectangle.xMin + (point1.x - point2.x) * rectangle.yMin + (point2.x*point1.y - point1.x*point2.y);
		float m4 = (point2.y - point1.y) * rectangle.xMax + (point1.x - point2.x) * rectangle.yMin + (point2.x*point1.y - point1.x*point2.y);
		if (m1 > 0 && m2 > 0 && m3 > 0 && m4 > 0) {
			return false;
		}
		if (m1 < 0 && m2 < 0 && m3 < 0 && m4 < 0) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Sorts by ascending x, with ties by descending y; for example (1,5) sorts before (1,2). z is
	/// ignored, and 0 comes back only when x and y both match.
	/// </summary>
	public static int SortVector3 (Vector3 a, Vector3 b) {
		if (a.x > b.x) {
			return 1;
		}
		if (a.x == b.x) {
			if (a.y < b.y) {
				return 1;
			}
			else if (a.y == b.y) {
				return 0;
			}
			return -1;
		}
		return -1;
	}

	//Where hullNodes are just the 2d points. Retruns a list of the points in the convex hull
	//MONOTONE CHAIN SORT http://www.algorithmist.com/index.php/Monotone_Chain_Convex_Hull.cpp
	public static List<Vector3> ConvexHull2d (List<Vector3> hullNodes) {
		
		// Sorts the caller's list in place. The list is later cleared and refilled with the hull,
		// so the argument itself is overwritten and returned.
		hullNodes.Sort(SortVector3);
		
		// Three or fewer points come back sorted but otherwise unchanged.
		if (hullNodes.Count < 4) return hullNodes;

		// The first and last sorted points are the chain endpoints. They are removed so that only
		// the points between them get split by side.
		Vector3 pointA = hullNodes[0];
		hullNodes.RemoveAt(0);
		Vector3 pointB = hullNodes[hullNodes.Count - 1];
		hullNodes.RemoveAt(hullNodes.Count - 1);
		
		List<Vector3> leftSet = new List<Vector3>();
		List<Vector3> rightSet = new List<Vector3>();

		foreach (Vector3 at in hullNodes) {
			// The sign of the cross product tells which side of line A–B the point lies on. Points
			// exactly on the line go to rightSet.
			float cross = (pointA.x - at.x) * (pointB.y - at.y) - (pointB.x - at.x) * (pointA.y - at.y);
			if (cross < 0) {
				leftSet.Add(at);
			}
			else {
				rightSet.Add(at);
			}
		}
		hullNodes.Clear();
		
		//Get Upper Half of Convex hull
		List<Vector3> upperHalfHull = new List<Vector3>();
		// Each chain starts at A and has B appended so that it ends at B.
		leftSet.Add(pointB);
		upperHalfHull.Add(pointA);

		while (leftSet.Count != 0) {

			upperHalfHull.Add(leftSet[0]);
			leftSet.RemoveAt(0);
			
			// Removes the middle of the last three points while they fail to turn (cross ≥ 0),
			// keeping the chain convex; collinear middles are dropped too.
			while (upperHalfHull.Count >= 3) {
				int pointOne = (upperHalfHull.Count - 1);
				Vector2 pointThree = (Vector2)upperHalfHull[pointOne];
				Vector2 pointTwo = (Vector2)upperHalfHull[pointOne-1];
				Vector2 pointOneBuffer = (Vector2)upperHalfHull[pointOne-2];
				float cross = ((pointOneBuffer.x - pointTwo.x) * (pointThree.y - pointTwo.y)) - ((pointThree.x - pointTwo.x) * (pointOneBuffer.y - pointTwo.y)); 
				if (cross >= 0) {
					upperHalfHull.RemoveAt(pointOne - 1);
				}
				else {
					break;
				}
			}
		}
		//Get Lower Half of Convex Hull
		List<Vector3> lowerHalfHull = new List<Vector3>();
		rightSet.Add(pointB);
		lowerHalfHull.Add(pointA);
		while (rightSet.Count != 0) {
			lowerHalfHull.Add(rightSet[0]);
			rightSet.RemoveAt(0);
			
			while (lowerHalfHull.Count >= 3) {
				int pointOne = lowerHalfHull.Count - 1;
				Vector2 pointThree = (Vector2)lowerHalfHull[pointOne];
				Vector2 pointTwo = (Vector2)lowerHalfHull[pointOne-1];
				Vector2 pointOneBuffer = (Vector2)lowerHalfHull[pointOne-2];
				float cross = ((pointOneBuffer.x - pointTwo.x) * (pointThree.y - pointTwo.y)) - ((pointThree.x - pointTwo.x) * (pointOneBuffer.y - pointTwo.y));
				// Mirror of the chain above: it removes the middle point when cross ≤ 0.
				if (cross <= 0) {
					lowerHalfHull.RemoveAt(pointOne - 1);
				}
				else {
					break;
				}
			}
		}
		// The output is the lower chain from A to B, then the upper chain reversed without its
		// duplicate B, so pointA appears both first and last.
		hullNodes.AddRange(lowerHalfHull);
		upperHalfHull.RemoveAt(upperHalfHull.Count - 1);
		for(int i = upperHalfHull.Count-1; i >= 0; i--) {
			hullNodes.Add(upperHalfHull[i]);	
		}
		return hullNodes;
	}
	/// <summary>
	/// Builds a triangle fan: vertex 0 is the center and the points follow as 1..n, all shifted by
	/// offset. Example with 4 points: 5 vertices and 15 indices; the loop writes 0-1-2, 0-2-3 and
	/// 0-3-4, and the last slot gets 0-4-1 to close the fan.
	/// </summary>
	public static Mesh MeshFromPoints (Vector3 center, List<Vector3> points, Vector3 offset) {
		center += offset;

		Vector3[] vertices; int[] triangles;
		int vertexCount = points.Count + 1;
		vertices = new Vector3[vertexCount];
		triangles = new int[vertexCount * 3];

		vertices[0] = center;
		int i;
		for(i = 0; i < points.Count; i++) {
			Vector3 position = points[i];
			position += offset; 
			vertices[1 + i] = position;
		}
		for(i = 0; i + 2 < vertexCount; i++) {
			int t = i * 3;
			triangles[t + 0] = 0;
			triangles[t + 1] = (i + 1);
			triangles[t + 2] = (i + 2);
		}

		i = triangles.Length - 3;
		triangles[i + 0] = 0;
		triangles[i + 1] = (vertexCount - 1);
		triangles[i + 2] = (1);
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		return mesh;
	}
	/// <summary>
	/// Moves to pivot-relative space, rotates, and moves back; (1,0,0) turned 90° about z around
	/// the origin gives (0,1,0).
	/// </summary>
	public static Vector3 RotateAround (Vector3 point, Vector3 pivot, Quaternion angle)
	{
		return angle * (point - pivot) + pivot;
	}
	/// <summary>
	/// Makes one pass that keeps the first two points. Each later point replaces the last kept one
	/// when the last two kept points and the new point are within 2° of a line; otherwise it is
	/// appended. Example: (0,0),(1,0),(2,0),(2,1) becomes (0,0),(2,0),(2,1). The same LineData is
	/// mutated and returned.
	/// </summary>
	public static LineData SimplifyLineData (LineData lineData) {
		List<Vector3Data> newPoints = new List<Vector3Data>();
		
		float intolerance = 2;
		
		foreach(Vector3Data point in lineData.points) {

			if (newPoints.Count < 2) {
				newPoints.Add(point);
			}
			else {
				Vector3 point1 =  newPoints[newPoints.Count - 2].ToVector3();
			    Vector3 point2 = newPoints[newPoints.Count - 1].ToVector3();
				if (ShouldMergeOnLine(point1, point2, point.ToVector3(), intolerance)) {
					newPoints[newPoints.Count - 1] = point;
				}
				else {
					newPoints.Add(point);
				}
			}
		}
		lineData.simplified = true;
		lineData.points = newPoints;
		return lineData;
	}
}
