/*
 * Builds and grows a Unity triangle mesh for one drawn stroke. Single points become filled round
 * dots fanned around a centre vertex. Each segment becomes a quad, or two crossed quads for the
 * XYZ type, whose start edge is reused from the previous segment's end edge through the cached
 * quad fields. Points arrive one at a time through AddSegment and AddSinglePoint, or in bulk
 * through LoadLineData and LoadVector3List, which size the vertex and index arrays once before
 * filling them. Every path records points in abstractPoints, and the segment paths add to length.
 * Complete caps the stroke with an end dot, snapshots the vertices that Stretch later rescales,
 * and resets the quad caches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class Line : DrawingMesh
{
    /// <summary>
    /// End edge (quad[2], quad[3]) of the last in-plane quad built by MakeQuad. While both are
    /// non-zero, the next in-plane quad starts from them, so consecutive segments share an edge. A
    /// cached corner that is exactly Vector3.zero counts as unset.
    /// </summary>
    private Vector3 _lastQuad1;
    private Vector3 _lastQuad2;
    /// <summary>
    /// Same cache for quads built with the perpendicular flag. It is kept apart so the two quads of
    /// an XYZ segment each continue their own strip.
    /// </summary>
    private Vector3 _lastQuadPerp1;
    private Vector3 _lastQuadPerp2;
    private float _thickness;
    public GameObject interactionGameObject;
    /// <summary>
    /// Running sum of each segment quad's quad[0]-to-quad[3] distance. That is the quad's diagonal
    /// rather than the centreline length; see MakeQuad for a worked value.
    /// </summary>
    public float length = 0;
    public int zIndex = 0;
    /// <summary>
    /// Vertices per dot: one centre plus 12 or 24 rim points.
    /// </summary>
    private int _pointVertexResolution;
    public bool simplified = false;
    /// <summary>
    /// Read by LoadLineData and Complete; when set, input that is not yet simplified gets thinned.
    /// </summary>
    public bool needSimplified = false;

    /// <summary>
    /// Starts with an empty triangle-topology mesh, so later appends read mesh.vertices and
    /// mesh.triangles as zero-length arrays and write from index 0.
    /// </summary>
    public Line(Shader lineShader, Color color, float thickness, LineMeshType meshType, Transform transform) {
        mesh = new Mesh();
        mesh.SetIndices(new int[]{}, MeshTopology.Triangles, 0);
        material = new Material(lineShader);
        material.color = color;
        _originalColor = color;
        _thickness = thickness;
        _parentTransform = transform;
        _parentDrawing = _parentTransform.GetComponent<Drawing>();
        _meshType = meshType;

        // Thinner lines get a coarser dot: thickness 0.3 gives 13 vertices, and 0.5 or more gives
        // 25.
        _pointVertexResolution = _thickness < 0.5 ? 13 : 25;
    }
    public float thickness {
        get { return _thickness; }
    }

    /// <summary>
    /// Appends a filled round dot centred on point after whatever the mesh already holds, and
    /// records point in abstractPoints without touching length. The centre vertex is followed by
    /// the rim points; triangles fan from the centre between neighbouring rim points, and one last
    /// triangle closes the ring.
    /// </summary>
    public void AddSinglePoint(Vector3 point) {
        int vertexBase = mesh.vertices.Length;
        int triangleBase = mesh.triangles.Length;
        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;
        abstractPoints.Add(point);
        // With 13 vertices, the 12 rim points sit 30° apart, from 0° to 330°, so the closing
        // triangle spans 330° back to 0°.
        float degreeOffset = 360f / (_pointVertexResolution-1);

        if (_meshType == LineMeshType.XYZ) {
            // XYZ gets two crossed discs, so it needs room for twice the vertices and indices;
            // each disc is given three index slots per vertex.
            vertices = ResizeVertices(vertices, vertexBase + _pointVertexResolution * 2);
            triangles = ResizeTriangles(triangles, triangleBase + _pointVertexResolution * 6);
        } else {
            // Resize the arrays
            vertices = ResizeVertices(vertices, vertexBase + _pointVertexResolution);
            triangles = ResizeTriangles(triangles, triangleBase + _pointVertexResolution * 3);
        }
           

        // Add a Dot point for the fist vertex
        vertices[vertexBase] = point;

        // Both vectors have a length of half the thickness, which is the dot's radius; which one
        // serves as the rotation axis depends on the mesh type below.
        Vector3 vectorRotate = Vector3.back * _thickness / 2f;
        Vector3 vectorMove = Vector3.up * _thickness / 2f;


        // Move vertexes around to make the round dot, for the fist vertex
        for (int vc = 1; vc < _pointVertexResolution; vc++)
        {
          if (_meshType == LineMeshType.XYZ) {
            // XYZ: the up vector is turned about the back axis, so this disc lies in the local XY
            // plane.
            vertices[vertexBase + vc] = (point + (Quaternion.AngleAxis(degreeOffset * (vc - 1) , vectorRotate) * vectorMove));
          } else {
            // Other types: the back vector is turned about the up axis, so this disc lies in the
            // local XZ plane.
            vertices[vertexBase + vc] = (point + (Quaternion.AngleAxis(degreeOffset * (vc - 1) , vectorMove) * vectorRotate));
          }
        }

        // Create the triangles to fill the dot of the fist vertex
        for (int tc = 0; tc + 2 < _pointVertexResolution; tc++)
        {
            // Fan of resolution-2 triangles, each joining the centre with rim points tc+1 and
            // tc+2.
            int triangleStart = triangleBase + (tc * 3);
            triangles[triangleStart] = vertexBase;
            triangles[triangleStart + 1] = vertexBase + tc + 1;
            triangles[triangleStart + 2] = vertexBase + tc + 2;
        }

        int lastIndex;
        // The closing triangle goes in the last three slots of the first disc's block. For XYZ
        // that block ends resolution*3 before the array end; otherwise it ends at the array end.
        // Example: 13 vertices, XYZ and an empty mesh give 78 indices, and the closing triangle
        // starts at 78 - 39 - 3 = 36.
        if (_meshType == LineMeshType.XYZ) {
            lastIndex = triangles.Length - _pointVertexResolution * 3 - 3;
        } else {
            lastIndex = triangles.Length - 3;
        }
        triangles[lastIndex] = vertexBase;
        triangles[lastIndex + 1] = vertexBase + _pointVertexResolution - 1;
        triangles[lastIndex + 2] = vertexBase + 1;
        
        // Second XYZ disc, written into the block right after the first. Here the up vector is
        // turned about the right axis, so the disc lies in the local YZ plane.
        if (_meshType == LineMeshType.XYZ) {
            vertexBase += _pointVertexResolution;
            triangleBase += _pointVertexResolution * 3;

            vertices[vertexBase] = point;

            vectorRotate = Vector3.right * _thickness / 2f;
            for (int vc = 1; vc < _pointVertexResolution; vc++)
            {
                vertices[vertexBase + vc] = (point + (Quaternion.AngleAxis(degreeOffset * (vc - 1) , vectorRotate) * vectorMove));
            }

            for (int tc = 0; tc + 2 < _pointVertexResolution; tc++)
            {
                int triangleStart = triangleBase + (tc * 3);
                triangles[triangleStart] = vertexBase;
                triangles[triangleStart + 1] = vertexBase + tc + 1;
                triangles[triangleStart + 2] = vertexBase + tc + 2;
            }
            lastIndex = triangles.Length - 3;
            triangles[lastIndex] = vertexBase;
            triangles[lastIndex + 1] = vertexBase + _pointVertexResolution - 1;
            triangles[lastIndex + 2] = vertexBase + 1; 
        }

        
        // Vertices are assigned before triangles so that every new index already refers to an
        // existing vertex when the index list is set.
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateBounds();
    }

    /// <summary>
    /// Appends one segment from start to end to the live mesh. start is stored only while the path
    /// has at most one point and does not already contain it; end is always stored. Once the path
    /// holds two or more points, the segment is treated as a continuation (pairing).
    /// </summary>
    public void AddSegment(Vector3 start, Vector3 end)
    {
        int vertexBase = mesh.vertices.Length;
        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;
        int triangleBase = mesh.triangles.Length;
        int vertexIndexModifier = 0;
        bool pairing = false;

        if (abstractPoints.Count > 1) {
          pairing = true;
        } else if (!abstractPoints.Contains(start)) {
            abstractPoints.Add(start);
        }

        // For XY this quad uses the in-plane offset; for every other type it uses the
        // perpendicular one.
        Vector3[] quad = MakeQuad(start, end, !( _meshType == LineMeshType.XY )); 

        if (pairing) {
            // Add to the path, where the next point also needs to be the quad of the start
            abstractPoints.Add(end);
        }  else {
            abstractPoints.Add(end);
        }

        // XYZ appends two full quads, the perpendicular one and the in-plane one, each as
        // triangles (0,1,2) and (1,3,2), giving the stroke a cross-shaped section.
        if (_meshType == LineMeshType.XYZ) {
            Vector3[] quad2 = MakeQuad(start, end, false);
            // Add more room to the arrays
            vertices = ResizeVertices(vertices, vertices.Length + 8);

            vertices[vertexBase] = quad[0];
            vertices[vertexBase+1] = quad[1];
            vertices[vertexBase+2] = quad[2];
            vertices[vertexBase+3] = quad[3];

            vertices[vertexBase+4] = quad2[0];
            vertices[vertexBase+5] = quad2[1];
            vertices[vertexBase+6] = quad2[2];
            vertices[vertexBase+7] = quad2[3];

            // add more room to the triangles
            triangles = ResizeTriangles(triangles, triangles.Length + 12);

            triangles[triangleBase] = vertexBase;
            triangles[triangleBase+1] = vertexBase+1;
            triangles[triangleBase+2] = vertexBase+2;

            triangles[triangleBase+3] = vertexBase+1;
            triangles[triangleBase+4] = vertexBase+3;
            triangles[triangleBase+5] = vertexBase+2;

            triangles[triangleBase+6] = vertexBase+4;
            triangles[triangleBase+7] = vertexBase+5;
            triangles[triangleBase+8] = vertexBase+6;

            triangles[triangleBase+9] = vertexBase+5;
            triangles[triangleBase+10] = vertexBase+7;
            triangles[triangleBase+11] = vertexBase+6;
        } else {
            // In pairing mode only the new end edge is appended. The -2 modifier points the quad's
            // first two indices at the two vertices appended just before, which MakeQuad's cache
            // has made equal to this quad's start edge. Example: with 4 vertices already present,
            // the new ones are 4 and 5, and the triangles are (2,3,4) and (3,5,4).
            if (pairing) {
                // Add more room to the arrays
                vertices = ResizeVertices(vertices, vertices.Length + 2);
                
                vertices[vertexBase] = quad[2];
                vertices[vertexBase+1] = quad[3];
                vertexIndexModifier = -2;

            } else {
                // Add more room to the arrays
                vertices = ResizeVertices(vertices, vertices.Length + 4);

                vertices[vertexBase] = quad[0];
                vertices[vertexBase+1] = quad[1];
                vertices[vertexBase+2] = quad[2];
                vertices[vertexBase+3] = quad[3];
            }
        
            // add more room to the triangles
            triangles = ResizeTriangles(triangles, triangles.Length + 6);

            triangles[triangleBase] = vertexBase+vertexIndexModifier;
            triangles[triangleBase+1] = vertexBase+1+vertexIndexModifier;
            triangles[triangleBase+2] = vertexBase+2+vertexIndexModifier;

            triangles[triangleBase+3] = vertexBase+1+vertexIndexModifier;
            triangles[triangleBase+4] = vertexBase+3+vertexIndexModifier;
            triangles[triangleBase+5] = vertexBase+2+vertexIndexModifier;
        }

        // Update the mesh with new points and triangles that connect them
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateBounds();
        length += Vector3.Distance(quad[0], quad[3]);

    }
    
    /// <summary>
    /// Returns four corners: [0] and [1] form the start edge and [2] and [3] the end edge, each
    /// pair offset by half the thickness on either side along a direction at right angles to the
    /// segment. The start edge comes from the matching cache when it is set, and the end edge is
    /// always stored back into that cache.
    /// </summary>
    private Vector3[] MakeQuad(Vector3 start, Vector3 end, bool perpindicular = false)
    {
        // Create a quad representing a single 'pixel' for this segment of the line
        float halfThickness = _thickness / 2f;

        // Output variable
        Vector3[] quad = new Vector3[4];

        Vector3 direction;

        if (_meshType != LineMeshType.XYZ) {
            // Non-XYZ types cross the segment with the parent's back vector. Example: start
            // (0,0,0), end (3,0,0), forward (0,0,1) and thickness 1 give (0,3,0), normalised to
            // (0,1,0). The corners are (0,0.5,0), (0,-0.5,0), (3,0.5,0) and (3,-0.5,0), and length
            // grows by √10 ≈ 3.16.
            direction = Vector3.Cross(end - start, -_parentTransform.forward);
        } else {
            // The XYZ direction depends on where the points lie relative to the origin. If start
            // and end lie on one line through the origin, the inner cross product is zero,
            // Normalize leaves it zero, and the quad has no width.
            direction = Vector3.Cross(Vector3.Cross(end, start), end - start);
        }
        
        if (perpindicular) {
            // The perpendicular variant turns the offset a further right angle about the segment.
            // In the example above, (0,3,0) becomes (0,0,-9), normalised to (0,0,-1), so the quad
            // stands out of the drawing plane.
            direction = Vector3.Cross(direction, end - start);


            direction.Normalize();


            // Reusing the previous end edge keeps adjacent quads joined when the direction
            // changes; both cached corners must be non-zero for it to apply.
            if (_lastQuadPerp1 != Vector3.zero && _lastQuadPerp2 != Vector3.zero) {
                quad[0] = _lastQuadPerp1;
                quad[1] = _lastQuadPerp2;
            } else {
                quad[0] = start + direction * halfThickness;
                quad[1] = start + direction * -halfThickness;
            }

            
        } else {
            direction.Normalize();

            if (_lastQuad1 != Vector3.zero && _lastQuad2 != Vector3.zero) {
                quad[0] = _lastQuad1;
                quad[1] = _lastQuad2;
            } else {

                quad[0] = start + direction * halfThickness;
                quad[1] = start + direction * -halfThickness;
            }            
        }

        // Cache these so they can be reused by the next call
        quad[2] = end + direction * halfThickness;
        quad[3] = end + direction * -halfThickness;

        if (perpindicular) {
            _lastQuadPerp1 = quad[2];
            _lastQuadPerp2 = quad[3];
        } else {
            _lastQuad1 = quad[2];
            _lastQuad2 = quad[3];
        }

        return quad;
    }

    /// <summary>
    /// Returns a new array of newSize with the old vertices at the front and Vector3.zero after
    /// them. A newSize below the old length throws IndexOutOfRangeException.
    /// </summary>
    public Vector3[] ResizeVertices(Vector3[] vertexList, int newSize) {
        Vector3[] verticies = new Vector3[newSize];

        for (int i = 0; i < vertexList.Length; i++)
        {
            verticies[i] = vertexList[i];
        }

        return verticies;
    }

    /// <summary>
    /// Same copy for indices; the extra slots hold 0.
    /// </summary>
    public int[] ResizeTriangles(int[] triangleList, int newSize) {
        int[] triangles = new int[newSize];

        for (int i = 0; i < triangleList.Length; i++)
        {
            triangles[i] = triangleList[i];
        }

        return triangles;
    }

    /// <summary>
    /// Builds a whole stroke from saved data in one pass: a start dot, then one quad per
    /// consecutive pair of points, with both arrays sized before filling. points[0] is read
    /// unconditionally, so at least one point is required. Each segment writes at pointVertexBase
    /// and pointTriangleBase, which then advance past what it wrote.
    /// </summary>
    public void LoadLineData(LineData lineData) {
        zIndex = lineData.zIndex;
        // Simplification runs only when this line asks for it and the data is not already
        // simplified. The data's flag is then copied, so Complete skips simplifying again when it
        // is set.
        if (needSimplified && !lineData.simplified) {
            lineData = DrawingUtilities.SimplifyLineData(lineData);
        }
        simplified = lineData.simplified;

        Vector3 startPoint = lineData.points[0].ToVector3();
        int vertexBase = mesh.vertices.Length;
        int triangleBase = mesh.triangles.Length;
        int pointVertexBase = vertexBase;
        int pointTriangleBase = vertexBase;
        int vertexResizeAmount = vertexBase;
        int triangleResizeAmount = vertexBase;
        int pointCount = lineData.points.Count;
        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;
        abstractPoints.Add(startPoint);

        int intPointResolution = _thickness < 0.5 ? 13 : 25;

        pointVertexBase = vertexBase + intPointResolution;
        pointTriangleBase = triangleBase + intPointResolution * 3;

        vertexResizeAmount = vertexBase+intPointResolution;
        triangleResizeAmount = triangleBase+intPointResolution*3;

        // XYZ reserves 8 vertices and 12 indices per point, which is one block more than the
        // pointCount-1 segments fill, so the last block keeps zeros.
        if (_meshType == LineMeshType.XYZ) {
          triangleResizeAmount += 12 * pointCount;
          vertexResizeAmount   += 8 * pointCount;
        } else {
          // Other types reserve 2*pointCount vertices: 4 for the first segment and 2 for each
          // later one on a line that starts empty. Example: 3 points and resolution 13 give 13 + 6
          // = 19, used as 13 for the dot, 4 for the first quad and 2 for the second.
          triangleResizeAmount += 6 * pointCount;
          vertexResizeAmount   += 2;
          vertexResizeAmount   += 2 * (pointCount - 1);
        }

        vertices = ResizeVertices(vertices, vertexResizeAmount);
        triangles = ResizeTriangles(triangles, triangleResizeAmount);

        // Add a Dot point for the fist vertex
        vertices[vertexBase] = startPoint;
        
        // The start dot here is a single disc even for XYZ, oriented by type as in AddSinglePoint.
        float degreeOffset = 360f / (intPointResolution-1);
        Vector3 vectorRotate = Vector3.back * _thickness / 2f;
        Vector3 vectorMove = Vector3.up * _thickness / 2f;

        // Move vertexes around to make the round dot, for the fist vertex
        for (int vc = 1; vc < intPointResolution; vc++)
        {
          if (_meshType == LineMeshType.XYZ) {
            vertices[vertexBase + vc] = (startPoint + (Quaternion.AngleAxis(degreeOffset * (vc - 1) , vectorRotate) * vectorMove));
          } else {
            vertices[vertexBase + vc] = (startPoint + (Quaternion.AngleAxis(degreeOffset * (vc - 1) , vectorMove) * vectorRotate));
          }
        }

        // Create the triangles to fill the dot of the fist vertex
        for (int tc = 0; tc + 2 < intPointResolution; tc++)
        {
            int triangleStart = triangleBase + (tc * 3);
            triangles[triangleStart] = vertexBase;
            triangles[triangleStart + 1] = vertexBase + tc + 1;
            triangles[triangleStart + 2] = vertexBase + tc + 2;
        }

        // The dot's closing triangle takes the last three of its resolution*3 slots, just before
        // the first segment's block.
        int lastIndex = pointTriangleBase - 3;
        triangles[lastIndex] = vertexBase;
        triangles[lastIndex + 1] = vertexBase + intPointResolution - 1;
        triangles[lastIndex + 2] = vertexBase + 1;

        for (int i = 0; i < pointCount-1; i++)
        {
            // Pull out the start and end point of the segment.
            Vector3 start = lineData.points[i].ToVector3();
            Vector3 end = lineData.points[i+1].ToVector3();
            int vertexStart = pointVertexBase;
            int triangleStart = pointTriangleBase;
            int vertexIndexModifier = 0;
            bool pairing = false;

            // pairing is false only while abstractPoints holds just the start point, so on an
            // empty line only the first segment writes a full quad.
            if (abstractPoints.Count > 1) {
              pairing = true;
            }

            abstractPoints.Add(end);

            // Create a quad representing a piece of this line
            Vector3[] quad = MakeQuad(start, end, !( _meshType == LineMeshType.XY )); 
            
            if (_meshType == LineMeshType.XYZ) {
                Vector3[] quad2 = MakeQuad(start, end, false);

                // Add the amount of verticles to be added
                pointVertexBase = vertexStart + 8;
                pointTriangleBase = triangleStart + 12;

                // Add the quad as points that can be used for triangles
                vertices[vertexStart] = quad[0];
                vertices[vertexStart+1] = quad[1];
                vertices[vertexStart+2] = quad[2];
                vertices[vertexStart+3] = quad[3];

                vertices[vertexStart+4] = quad2[0];
                vertices[vertexStart+5] = quad2[1];
                vertices[vertexStart+6] = quad2[2];
                vertices[vertexStart+7] = quad2[3];

                // Connect points with triangles
                triangles[triangleStart] = vertexStart;
                triangles[triangleStart+1] = vertexStart+1;
                triangles[triangleStart+2] = vertexStart+2;

                triangles[triangleStart+3] = vertexStart+1;
                triangles[triangleStart+4] = vertexStart+3;
                triangles[triangleStart+5] = vertexStart+2;
                
                triangles[triangleStart+6] = vertexStart+4;
                triangles[triangleStart+7] = vertexStart+5;
                triangles[triangleStart+8] = vertexStart+6;

                triangles[triangleStart+9] = vertexStart+5;
                triangles[triangleStart+10] = vertexStart+7;
                triangles[triangleStart+11] = vertexStart+6;
            } else {

                // Continuation segments write only their end edge and, through the -2 modifier,
                // reuse the previous segment's end edge as their start.
                if (pairing) {
                  // Add the amount of verticles to be added
                  pointVertexBase = vertexStart + 2;
                  vertices[vertexStart] = quad[2];
                  vertices[vertexStart+1] = quad[3];
                  vertexIndexModifier = -2;

                } else {
                  // Add the amount of verticles to be added
                  pointVertexBase = vertexStart + 4;

                  vertices[vertexStart] = quad[0];
                  vertices[vertexStart+1] = quad[1];
                  vertices[vertexStart+2] = quad[2];
                  vertices[vertexStart+3] = quad[3];
                }
                
                pointTriangleBase = triangleStart + 6;

                // Connect points with triangles
                triangles[triangleStart] = vertexStart+vertexIndexModifier;
                triangles[triangleStart+1] = vertexStart+1+vertexIndexModifier;
                triangles[triangleStart+2] = vertexStart+2+vertexIndexModifier;

                triangles[triangleStart+3] = vertexStart+1+vertexIndexModifier;
                triangles[triangleStart+4] = vertexStart+3+vertexIndexModifier;
                triangles[triangleStart+5] = vertexStart+2+vertexIndexModifier;
            }
            length += Vector3.Distance(quad[0], quad[3]);
        }

        // Update the mesh with new points and triangles that connect them
        mesh.vertices = vertices;
        mesh.triangles = triangles;

        // Runs once the whole stroke is written, because Optimize can reorder the vertex data that
        // the offsets above rely on.
        mesh.Optimize();
        mesh.RecalculateBounds();

    }

    /// <summary>
    /// Same one-pass build as LoadLineData, but for a plain point list. An empty list returns with
    /// no change, and zIndex and simplification are left alone. The start dot always lies in the XY
    /// plane, and the primary quad always uses the in-plane offset, with the perpendicular quad as
    /// XYZ's second.
    /// </summary>
    public void LoadVector3List(List<Vector3> points) {
        if (points.Count < 1) {
            return;
        }
        Vector3 startPoint = points[0];
        int vertexBase = mesh.vertices.Length;
        int triangleBase = mesh.triangles.Length;
        int pointVertexBase = vertexBase;
        int pointTriangleBase = vertexBase;
        int vertexResizeAmount = vertexBase;
        int triangleResizeAmount = vertexBase;
        int pointCount = points.Count;
        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;
        abstractPoints.Add(startPoint);

        int intPointResolution = _thickness < 0.5 ? 13 : 25;

        pointVertexBase = vertexBase + intPointResolution;
        pointTriangleBase = triangleBase + intPointResolution * 3;

        vertexResizeAmount = vertexBase+intPointResolution;
        triangleResizeAmount = triangleBase+intPointResolution*3;

        if (_meshType == LineMeshType.XYZ) {
          triangleResizeAmount += 12 * pointCount;
          vertexResizeAmount   += 8 * pointCount;
        } else {
          triangleResizeAmount += 6 * pointCount;
          // This reserves 4 + 2*(pointCount-1) vertices, two more than the segments fill on an
          // empty line, so the last two stay at zero.
          vertexResizeAmount   += 4;
          vertexResizeAmount   += 2 * (pointCount - 1);
        }

        vertices = ResizeVertices(vertices, vertexResizeAmount);
        triangles = ResizeTriangles(triangles, triangleResizeAmount);

        // Add a Dot point for the fist vertex
        vertices[vertexBase] = startPoint;
        
        float degreeOffset = 360f / (intPointResolution-1);
        Vector3 vectorRotate = Vector3.back * _thickness / 2f;
        Vector3 vectorMove = Vector3.up * _thickness / 2f;

        // Move vertexes around to make the round dot, for the fist vertex
        for (int vc = 1; vc < intPointResolution; vc++)
        {
            vertices[vertexBase + vc] = (startPoint + (Quaternion.AngleAxis(degreeOffset * (vc - 1) , vectorRotate) * vectorMove));
        }

        // Create the triangles to fill the dot of the fist vertex
        for (int tc = 0; tc + 2 < intPointResolution; tc++)
        {
            int triangleStart = triangleBase + (tc * 3);
            triangles[triangleStart] = vertexBase;
            triangles[triangleStart + 1] = vertexBase + tc + 1;
            triangles[triangleStart + 2] = vertexBase + tc + 2;
        }

        int lastIndex = pointTriangleBase - 3;
        triangles[lastIndex] = vertexBase;
        triangles[lastIndex + 1] = vertexBase + intPointResolution - 1;
        triangles[lastIndex + 2] = vertexBase + 1;

        for (int i = 0; i < pointCount-1; i++)
        {
            // Pull out the start and end point of the segment.
            Vector3 start = points[i];
            Vector3 end = points[i+1];
            int vertexStart = pointVertexBase;
            int triangleStart = pointTriangleBase;
            int vertexIndexModifier = 0;
            bool pairing = false;

            if (abstractPoints.Count > 1) {
              pairing = true;
            }

            abstractPoints.Add(end);

            // Create a quad representing a piece of this line
            Vector3[] quad = MakeQuad(start, end); 
            
            if (_meshType == LineMeshType.XYZ) {
                Vector3[] quad2 = MakeQuad(start, end, true);

                // Add the amount of verticles to be added
                pointVertexBase = vertexStart + 8;
                pointTriangleBase = triangleStart + 12;

                // Add the quad as points that can be used for triangles
                vertices[vertexStart] = quad[0];
                vertices[vertexStart+1] = quad[1];
                vertices[vertexStart+2] = quad[2];
                vertices[vertexStart+3] = quad[3];

                vertices[vertexStart+4] = quad2[0];
                vertices[vertexStart+5] = quad2[1];
                vertices[vertexStart+6] = quad2[2];
                vertices[vertexStart+7] = quad2[3];

                // Connect points with triangles
                triangles[triangleStart] = vertexStart;
                triangles[triangleStart+1] = vertexStart+1;
                triangles[triangleStart+2] = vertexStart+2;

                triangles[triangleStart+3] = vertexStart+1;
                triangles[triangleStart+4] = vertexStart+3;
                triangles[triangleStart+5] = vertexStart+2;
                
                triangles[triangleStart+6] = vertexStart+4;
                triangles[triangleStart+7] = vertexStart+5;
                triangles[triangleStart+8] = vertexStart+6;

                triangles[triangleStart+9] = vertexStart+5;
                triangles[triangleStart+10] = vertexStart+7;
                triangles[triangleStart+11] = vertexStart+6;
            } else {

                if (pairing) {
                  // Add the amount of verticles to be added
                  pointVertexBase = vertexStart + 2;
                  vertices[vertexStart] = quad[2];
                  vertices[vertexStart+1] = quad[3];
                  vertexIndexModifier = -2;

                } else {
                  // Add the amount of verticles to be added
                  pointVertexBase = vertexStart + 4;

                  vertices[vertexStart] = quad[0];
                  vertices[vertexStart+1] = quad[1];
                  vertices[vertexStart+2] = quad[2];
                  vertices[vertexStart+3] = quad[3];
                }
                
                pointTriangleBase = triangleStart + 6;

                // Connect points with triangles
                triangles[triangleStart] = vertexStart+vertexIndexModifier;
                triangles[triangleStart+1] = vertexStart+1+vertexIndexModifier;
                triangles[triangleStart+2] = vertexStart+2+vertexIndexModifier;

                triangles[triangleStart+3] = vertexStart+1+vertexIndexModifier;
                triangles[triangleStart+4] = vertexStart+3+vertexIndexModifier;
                triangles[triangleStart+5] = vertexStart+2+vertexIndexModifier;
            }
            length += Vector3.Distance(quad[0], quad[3]);
        }

        // Update the mesh with new points and triangles that connect them
        mesh.vertices = vertices;
        mesh.triangles = triangles;

        mesh.Optimize();
        mesh.RecalculateBounds();

    }

    /// <summary>
    /// Rescales the line from originalVertices, so Complete must have run first, placing the centre
    /// of the box given by left, bottom, width and height at the origin. Both the mesh and
    /// abstractPoints are rewritten with z kept. The result becomes the new originalVertices, so a
    /// second call scales the already-stretched shape.
    /// </summary>
    public void Stretch(float x, float y, float width, float height, float left, float bottom, bool normalize = false) {

        float xRatio = 1;
        if (normalize) {
          // normalize fits the larger side of the box into 7 units: width 14 and height 3.5 give
          // min(2, 0.5) = 0.5. A zero side gives an infinite ratio, since float division does not
          // throw.
          xRatio = Mathf.Min( 7f / height, 7f / width );
        }
        float yRatio = xRatio;

        // When distortion is set, its size replaces both ratios, scaling each axis separately and
        // overriding normalize.
        if (distortion) {
          xRatio = distortion.topWidth / width;
          yRatio = distortion.leftHeight / height;
        }

        
        // The offsets are the scaled box centre. Example: left 2, width 4 and ratio 0.5 give xMove
        // = (2 + 2) * 0.5 = 2, so x = 4 maps to 4 * 0.5 - 2 = 0.
        float xMove = (left + width/2) * xRatio;
        float yMove = (bottom + height/2) * yRatio;

        Vector3[] newVertices = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++)
        {
            Vector3 newPoint = originalVertices[i];
            newPoint = new Vector3(newPoint.x * xRatio - xMove, newPoint.y * yRatio - yMove, newPoint.z);
            newVertices[i] = newPoint;
        }

        for (int i = 0; i < abstractPoints.Count; i++)
        {
            Vector3 newPoint = abstractPoints[i];
            newPoint = new Vector3(newPoint.x * xRatio - xMove, newPoint.y * yRatio - yMove, newPoint.z);
            abstractPoints[i] = newPoint;
        }

        mesh.vertices = newVertices;

        mesh.RecalculateBounds();
        RecalculateBounds2d();

        originalVertices = mesh.vertices;
    }

    /// <summary>
    /// Finishes a stroke by capping it with a dot at the last recorded point. It then snapshots the
    /// vertices as the baseline Stretch works from and sizes newVertices to match.
    /// </summary>
    public void Complete() {
        complete = true;
        if (abstractPoints.Count > 0) {
            AddSinglePoint(abstractPoints[abstractPoints.Count - 1]);  
            
            mesh.Optimize();

            originalVertices = mesh.vertices;

            RecalculateBounds2d();

            // Clearing the caches makes the next stroke's first quad start from its own start
            // point instead of joining onto this stroke.
            _lastQuad1 = Vector3.zero;
            _lastQuad2 = Vector3.zero;
            _lastQuadPerp1 = Vector3.zero;
            _lastQuadPerp2 = Vector3.zero;

            newVertices = new Vector3[originalVertices.Length];

            // Simplifying runs after the mesh is final, so it thins only abstractPoints and leaves
            // the drawn vertices as they are.
            if (needSimplified && !simplified) {
              SimplifyAbstractPoints();
            }
        } else {
            // A stroke with no points is marked dead and gets no cap.
            dead = true;
            Debug.Log("Warning! Abstract Points is empty for some stupid reason!?");
        }
    }

    /// <summary>
    /// Thins abstractPoints greedily. The first two points are kept; each later point either
    /// replaces the last kept point, when DrawingUtilities.ShouldMergeOnLine accepts start, mid and
    /// end with threshold 2, or is appended. Example: for A, B, C, D where C merges, the list
    /// becomes [A, C], and D is then tested against A and C. Lists of two or fewer points come back
    /// unchanged.
    /// </summary>
    public void SimplifyAbstractPoints()
    {
        // Set first, so a later Complete skips simplifying again.
        simplified = true;
        List<Vector3> smallerPoints = new List<Vector3>();
        int threshold = 2;
        foreach (Vector3 point in abstractPoints)
        {
            if (smallerPoints.Count < 2)
            {
                smallerPoints.Add(point);
                continue;
            }
            Vector3 start = smallerPoints[smallerPoints.Count - 2];
            Vector3 mid = smallerPoints[smallerPoints.Count - 1];
            Vector3 end = point;
            if (DrawingUtilities.ShouldMergeOnLine(start, mid, end, threshold))
            {
                smallerPoints[smallerPoints.Count - 1] = point;
            }
            else
            {
                smallerPoints.Add(point);
            }
        }
        abstractPoints = smallerPoints;
    }




}
