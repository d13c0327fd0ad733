/*
 * Records mouse strokes as Line meshes, draws them every frame and, on completion, can split them
 * into separate drawing objects. Update turns held input into points through GetNewPoint,
 * DrawNewLine appends segments to the current line (starting one with CreateNewLine when needed),
 * and releasing the button closes it with CompleteCurrentLine. UpdateLines submits either each
 * line's mesh or one combined mesh, drops dead lines and sets the destroy flag that Update acts on
 * once the drawing is completed. Complete applies splitMode, builds the combined mesh if enabled
 * and computes bounds with FindExtents. _zIndex, shared by CreateNewLine, SetColor, Undo and
 * LoadDrawing, offsets each color layer in depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;

using UnityEngine;

public class Drawing : MonoBehaviour
{
    public LineMeshType _lineMeshType;
    /// <summary>
    /// Minimum distance in screen pixels the mouse must move before DrawNewLine adds another point;
    /// with 3, a 2-pixel move is ignored and a 4-pixel move adds a segment.
    /// </summary>
    public float _minDrawDelta = 3f;

    /// <summary>
    /// Depth step per z index unit; GetNewPoint places points zSpacing * _zIndex closer to the
    /// camera, so later color layers sit in front of earlier ones.
    /// </summary>
    public float zSpacing = 0.01f;

    /// <summary>
    /// True from CreateNewLine until CompleteCurrentLine; DrawNewLine starts a new line only while
    /// it is false.
    /// </summary>
    protected bool _lineStarted;

    /// <summary>
    /// Set by the first line; Update only tries to finish a line after this is set, and Undo clears
    /// it when the last line is removed.
    /// </summary>
    protected bool _drawingStarted;

    protected Shader _lineShader;
    protected Line _currentLine;

    protected int _lineCountLastZShift;

    public List<Line> lines = new List<Line>();
    /// <summary>
    /// Dead lines are collected here during the UpdateLines loop and removed after it, so the loop
    /// index is not shifted mid-iteration.
    /// </summary>
    protected List<Line> _linesToRemove = new List<Line>();

    /// <summary>
    /// Last point in local space and last mouse position; both are null at the start of each
    /// stroke, so a new stroke never connects to the previous one.
    /// </summary>
    protected Vector3? _lastInputPoint;
    protected Vector2? _lastScreenInput;

    protected Color _lineColor = EpicColors.DarkGray;

    public DrawingType drawingType;
    public bool completed;
    public DrawingSplitMode splitMode;
    /// <summary>
    /// Keeps Complete from splitting again; drawings created by a split set it before their own
    /// Complete call.
    /// </summary>
    public bool wasSplit;
    public bool drawn;

    public Material materialOverride;

    /// <summary>
    /// Starts at 1 and is stamped on each new line; SetColor, Undo and LoadDrawing move it when the
    /// color layer changes.
    /// </summary>
    protected int _zIndex = 1;

    public float thickness = 0.2f;

    protected Vector3 _inputPoint;

    /// <summary>
    /// Set by UpdateLines when nothing is left to draw; Update calls Remove from it only after the
    /// drawing is completed.
    /// </summary>
    protected bool destroy;
    protected Camera mainCamera;

    /// <summary>
    /// Extents in the drawing's local mesh space, filled in by FindExtents.
    /// </summary>
    public float xMax;
    public float xMin;

    public float yMax;
    public float yMin;

    public float zMax;
    public float zMin;

    public float width;
    public float height;
    public float depth;
    public Vector3 center;

    public bool useCombinedMesh;
    public CombinedMesh combinedMesh;

    public DateTime? lastModified;

    /// <summary>
    /// Cached result of TooManyVerts; while true, Update ignores drawing input and plays an error
    /// sound on each new click.
    /// </summary>
    private bool _maxVertsReached;

    public Color lineColor { get { return _lineColor; } }

    public virtual void Awake()
    {
        // Camera.main can still be null here; Start retries at the end of the first frame.
        mainCamera = Camera.main;
        _lineShader = Resources.Load<Shader>("Shaders/BlackLine");
    }

    public virtual void Start()
    {
        if(!mainCamera)
        {
            StartCoroutine(FindCameraOnStart());
        }
    }

    IEnumerator FindCameraOnStart()
    {
        yield return new WaitForEndOfFrame();
        mainCamera = Camera.main;
    }

    public virtual void Update()
    {
        if (!completed)
        {
            if (!_maxVertsReached)
            {
                if (Input.GetMouseButton(0))
                {
                    // Input over a hovered UI object that has a collider does not draw.
                    if (UICamera.hoveredObject == null || UICamera.hoveredObject.GetComponent<Collider>() == null)
                    {
                        // Returning here skips the line-completion check below, so a stroke stays
                        // open while the button is held.
                        if (GetNewPoint())
                        {
                            DrawNewLine();
                            return;
                        }
                    }
                }

                // Reached when the button is not held (or the pointer is over UI): an open line is
                // finished once, with its end sound and the draw controls shown again.
                if (_drawingStarted)
                {
                    if (_currentLine != null)
                    {
                        if (!_currentLine.complete)
                        {
                            DrawingManager.instance.PlayLineEndSound();
                            CompleteCurrentLine();
                            DrawingManager.instance.ShowDrawControls();
                        }
                    }
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                UISoundController.instance.PlayErrorSound(0);
            }
        }
        else if (destroy)
        {
            Remove();
        }

        UpdateLines();
    }

    /// <summary>
    /// Graphics.DrawMesh only renders for the current frame, so this runs every frame to keep the
    /// drawing visible; materialOverride replaces the per-line or combined material when set.
    /// </summary>
    public virtual void UpdateLines()
    {
        if (useCombinedMesh && combinedMesh != null)
        {
            combinedMesh.Update();

            if (materialOverride)
            {
                Graphics.DrawMesh(combinedMesh.mesh, transform.localToWorldMatrix, materialOverride, gameObject.layer);
            }
            else
            {
                Graphics.DrawMesh(combinedMesh.mesh, transform.localToWorldMatrix, combinedMesh.material, gameObject.layer);
            }
        }
        else
        {
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i];
                line.Update();

                // A dead line is still drawn this frame and is removed after the loop.
                if (line.dead)
                {
                    _linesToRemove.Add(line);
                }

                if (materialOverride)
                {
                    Graphics.DrawMesh(line.mesh, transform.localToWorldMatrix, materialOverride, gameObject.layer);
                }
                else
                {
                    Graphics.DrawMesh(line.mesh, transform.localToWorldMatrix, line.material, gameObject.layer);
                }
            }
        }

        for (int i = 0; i < _linesToRemove.Count; i++)
        {
            var line = _linesToRemove[i];
            lines.Remove(line);
        }

        _linesToRemove.Clear();

        // With a combined mesh, its dead state decides destruction; otherwise an empty line list
        // does.
        if (useCombinedMesh && combinedMesh != null)
        {
            destroy = combinedMesh.dead;
        }
        else
        {
            destroy = lines.Count <= 0;
        }

        if (!drawn)
        {
            drawn = true;
        }
    }

    /// <summary>
    /// Refuses when the vertex cap is hit; otherwise the new line takes the current shader, color,
    /// thickness, mesh type and _zIndex and becomes the target for DrawNewLine and LoadDrawing.
    /// </summary>
    public virtual bool CreateNewLine(bool showUI = true)
    {
        if (TooManyVerts())
        {
            return false;
        }

        _lineStarted = true;

        _currentLine = new Line(_lineShader, _lineColor, thickness, _lineMeshType, transform);
        _currentLine.zIndex = _zIndex;

        lines.Add(_currentLine);

        if (!_drawingStarted)
        {
            _drawingStarted = true;
        }

        return true;
    }

    /// <summary>
    /// Sums vertex counts over all line meshes against a cap of 30000; three lines of 12000
    /// vertices give 36000, so this returns true and blocks further strokes until Undo brings the
    /// total back down.
    /// </summary>
    public bool TooManyVerts()
    {
        int totalVerts = 0;

        for (int i = 0; i < lines.Count; i++)
        {
            totalVerts += lines[i].mesh.vertices.Length;
        }
        _maxVertsReached = totalVerts > 30000;
        return _maxVertsReached;
    }

    public virtual void DrawNewLine()
    {
        // If we don't have a starting screen input, then set it and continue.
        if (!_lastScreenInput.HasValue ||
            Vector2.Distance(Input.mousePosition, _lastScreenInput.Value) >= _minDrawDelta)
        {
            // If we haven't started a line yet, start a new one.
            if (!_lineStarted)
            {
                // The first point of a stroke is added on its own; since _lastInputPoint is still
                // null, no segment is made on this call.
                if (CreateNewLine())
                {
                    DrawingManager.instance.drawingNoise.Play();

                    DrawingManager.instance.HideDrawControls();

                    _currentLine.AddSinglePoint(_inputPoint);
                }
                else
                {
                    UISoundController.instance.PlayErrorSound(0);
                    return;
                }
            }

            // If our last input's not null, just make a line from it to our most recent input.
            if (_lastInputPoint.HasValue)
            {
                Vector3 last = _lastInputPoint.Value;
                _currentLine.AddSegment(last, _inputPoint);
            }

            // Set our last input point to our recent input point for our next draw input.
            _lastInputPoint = _inputPoint;

            // The particle effect, when assigned, follows the newest point.
            if(DrawingManager.instance.drawParticles)
            {
                DrawingManager.instance.drawParticles.transform.position = _inputPoint;
            }

            // Later moves are measured against this position, not against where the stroke began.
            _lastScreenInput = Input.mousePosition;
        }
    }

    /// <summary>
    /// Needs a current line; clearing both last points keeps the next stroke from joining this one.
    /// </summary>
    public virtual void CompleteCurrentLine()
    {
        _currentLine.Complete();
        _lastInputPoint = null;
        _lastScreenInput = null;

        _lineStarted = false;
    }

    protected virtual void SplitLinePerLine()
    {
        wasSplit = true;

        List<Line> lineCopy = new List<Line>();

        foreach (var line in lines)
        {
            lineCopy.Add(line);
        }

        for (int i = 1; i < lineCopy.Count; i++)
        {
            var line = lineCopy[i];
            lines.Remove(line);

            var drawing = NewDrawingOfThisType();
            drawing.wasSplit = true;
            drawing.lines.Add(line);
            drawing.Complete();
        }
    }

    protected virtual void SplitLinesByAABB()
    {
        wasSplit = true;

        List<Rect> abstractBounds = new List<Rect>();

        foreach (var line in lines)
        {
            var rect = line.abstractBounds2d;
            // Each side is padded by 15% of the current width or height; Rect.xMin keeps xMax
            // fixed, so width grows first: x from 0 to 10 becomes -1.5, width 11.5, then xMax
            // 11.725.
            rect.xMin -= rect.width * 0.15f;
            rect.yMin -= rect.height * 0.15f;
            rect.xMax += rect.width * 0.15f;
            rect.yMax += rect.height * 0.15f;
            abstractBounds.Add(rect);
        }

        List<List<Line>> lineGroups = new List<List<Line>>();
        // Lines are grouped by testing their unpadded bounds against each merged rectangle.
        var mergedRects = DrawingUtilities.MergeRectangles(abstractBounds);

        foreach (var rect in mergedRects)
        {
            List<Line> curLines = new List<Line>();

            foreach (var line in lines)
            {
                if (rect.Overlaps(line.abstractBounds2d) || rect == line.abstractBounds2d)
                {
                    curLines.Add(line);
                }
            }

            lineGroups.Add(curLines);
        }

        // Group 0 stays with this drawing; each later non-empty group moves into a new drawing
        // under this drawing's parent.
        for (int i = 1; i < lineGroups.Count; i++)
        {
            var lg = lineGroups[i];
            if (lg.Count == 0)
                continue;

            var drawing = NewDrawingOfThisType();
            drawing.wasSplit = true;
            drawing.transform.parent = transform.parent;

            foreach (var line in lg)
            {
                lines.Remove(line);
                drawing.lines.Add(line);
            }

            drawing.Complete();
        }
    }

    /// <summary>
    /// Lines with no interaction object, or whose object is this one, stay here; the rest are
    /// grouped per object and moved into a new drawing parented under that object. If nothing
    /// stays, this drawing is removed.
    /// </summary>
    protected virtual void SplitLinesByInteractable()
    {
        wasSplit = true;

        Dictionary<GameObject, List<Line>> sets = new Dictionary<GameObject, List<Line>>();

        foreach (var line in lines)
        {
            if (line.interactionGameObject)
            {
                if(line.interactionGameObject == gameObject)
                {
                    continue;
                }

                List<Line> curLines;
                if (!sets.TryGetValue(line.interactionGameObject, out curLines))
                {
                    curLines = new List<Line>();
                    sets.Add(line.interactionGameObject, curLines);
                }
                curLines.Add(line);
            }
        }

        foreach (var set in sets)
        {
            var drawing = NewDrawingOfThisType();
            drawing.transform.parent = set.Key.transform;
            drawing.wasSplit = true;

            foreach (var line in set.Value)
            {
                lines.Remove(line);
                drawing.lines.Add(line);
            }

            drawing.Complete();
        }

        if (lines.Count <= 0)
        {
            Remove();
        }
    }

    protected virtual void SplitLinesByIntersection()
    {
        wasSplit = true;

        List<int>[] lineIntersections = new List<int>[lines.Count];

        for (int i = 0; i < lineIntersections.Length; i++)
        {
            lineIntersections[i] = new List<int>() { i };
        }

        for (int i = 0; i < lines.Count; i++)
        {
            var l1 = lines[i];

            for (int j = i + 1; j < lines.Count; j++)
            {
                var l2 = lines[j];

                if (DrawingUtilities.Intesects2d(l1, l2, true))
                {
                    // An empty list has already been merged elsewhere.
                    if (lineIntersections[j].Count > 0)
                    {
                        lineIntersections[i].AddRange(lineIntersections[j]);
                        lineIntersections[i] = lineIntersections[i].Distinct().ToList();
                        lineIntersections[j].Clear();
                    }

                    for (int k = 0; k < i; k++)
                    {
                        if (lineIntersections[k].Count > 0 && lineIntersections[i].Count > 0)
                        {
                            if (lineIntersections[k].Contains(i) || lineIntersections[k].Contains(j))
                            {
                                lineIntersections[k].AddRange(lineIntersections[i]);
                                lineIntersections[k] = lineIntersections[k].Distinct().ToList();
                                lineIntersections[i].Clear();
                            }
                        }
                    }
                }
            }
        }

        // Every remaining group, including the first, moves into a new drawing, and this drawing
        // is removed afterwards; the lines are still read by index before Remove clears the list.
        for (int x = 0; x < lineIntersections.Length; x++)
        {
            if (lineIntersections[x].Count > 0)
            {
                var lines2 = lineIntersections[x];

                var drawing = NewDrawingOfThisType();
                drawing.wasSplit = true;
                drawing.transform.parent = transform.parent;

                foreach (var id in lines2)
                {
                    drawing.lines.Add(lines[id]);
                }

                drawing.Complete();
            }
        }

        Remove();
    }

    /// <summary>
    /// Creates a bare object named "drawing" carrying a base Drawing; being virtual, the method
    /// lets subtypes create their own type when splitting.
    /// </summary>
    public virtual Drawing NewDrawingOfThisType()
    {
        var go = new GameObject();
        var drawingGO = go.AddComponent<Drawing>();
        drawingGO.gameObject.name = "drawing";
        return drawingGO;
    }

    /// <summary>
    /// Splitting runs before the combined mesh and extents, so both reflect only the lines left
    /// here. A split mode without a case leaves the lines together.
    /// </summary>
    public virtual void Complete()
    {
        completed = true;

        if (!wasSplit)
        {
            switch (splitMode)
            {
                case DrawingSplitMode.PerLine:
                    SplitLinePerLine();
                    break;
                case DrawingSplitMode.LineAABB:
                    SplitLinesByAABB();
                    break;
                case DrawingSplitMode.ByInteractable:
                    SplitLinesByInteractable();
                    break;
                case DrawingSplitMode.ByIntersection:
                    SplitLinesByIntersection();
                    break;
            }
        }

        if (useCombinedMesh)
        {
            combinedMesh = CombinedMesh.Get(this, _lineShader, lines);
        }

        FindExtents();
    }

    /// <summary>
    /// Seeds the extents from the first vertex of the first line, so that mesh needs at least one
    /// vertex, then widens them with each mesh's bounds; with no lines the previous values are
    /// kept. Spans of zero are raised to 0.001, so a flat drawing never reports zero size. With
    /// xMin 2 and xMax 6, width is 4 and center x is 4.
    /// </summary>
    public virtual void FindExtents()
    {
        if (lines.Count > 0)
        {
            var firstVerts = lines[0].mesh.vertices[0];
            xMin = xMax = firstVerts.x;
            yMax = yMin = firstVerts.y;
            zMax = zMin = firstVerts.z;

            foreach (var line in lines)
            {
                var bounds = line.mesh.bounds;

                if (bounds.min.x < xMin)
                {
                    xMin = bounds.min.x;
                }
                if (bounds.max.x > xMax)
                {
                    xMax = bounds.max.x;
                }

                if (bounds.min.y < yMin)
                {
                    yMin = bounds.min.y;
                }
                if (bounds.max.y > yMax)
                {
                    yMax = bounds.max.y;
                }

                if (bounds.min.z < zMin)
                {
                    zMin = bounds.min.z;
                }
                if (bounds.max.z > zMax)
                {
                    zMax = bounds.max.z;
                }
            }

            height = yMax - yMin;
            width = xMax - xMin;
            depth = zMax - zMin;
        }

        if (height == 0)
        {
            height = 0.001f;
        }

        if (width == 0)
        {
            width = 0.001f;
        }

        if (depth == 0)
        {
            depth = 0.001f;
        }

        center = new Vector3(xMin + width / 2, yMin + height / 2, zMin + depth / 2);
    }

    /// <summary>
    /// Prepares our new point.
    /// </summary>
    public virtual bool GetNewPoint()
    {
        // The screen point is placed at distance -camera z minus zSpacing * _zIndex, then moved
        // into local space; camera at z -10, spacing 0.01 and z index 2 give 9.98. This version
        // always accepts the point.
        _inputPoint = transform.InverseTransformPoint(mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, mainCamera.transform.position.z * -1 - zSpacing * _zIndex)));
        return true;
    }

    /// <summary>
    /// Switching away from the last line's color raises _zIndex so the new color layers above;
    /// switching back to it lowers _zIndex again. With the last line black at 1, choosing red gives
    /// 2, and choosing black before drawing red gives 1 again.
    /// </summary>
    public virtual void SetColor(Color color)
    {
        if (_lineColor != color)
        {
            if (lines.Count > 0)
            {
                var lastColor = lines[lines.Count - 1].material.color;

                if (_lineColor == lastColor)
                {
                    _zIndex++;
                }
                else if (lastColor == color)
                {
                    _zIndex--;
                }
            }
            _lineColor = color;
        }
    }

    /// <summary>
    /// Remove the last line if we can.
    /// Also set the z shift for the next color.
    /// </summary>
    public virtual UndoResult Undo()
    {
        // When the removed line's color differs from the new last line's, _zIndex goes back to one
        // past that line; removing the final line resets it to 1. The vertex cap is checked again
        // either way, so undo can lift the input block.
        if (lines.Count > 0)
        {
            int lastLine = lines.Count - 1;
            var c = lines[lastLine].material.color;

            lines.RemoveAt(lines.Count - 1);

            if (lines.Count < 1)
            {
                _zIndex = 1;
                _drawingStarted = false;
                lines.Clear();

                TooManyVerts();

                return UndoResult.FinalLineRemoved;
            }
            else
            {
                var newLast = lines[lines.Count - 1];
                var c2 = newLast.material.color;

                if (c != c2)
                {
                    _zIndex = newLast.zIndex + 1;
                }

                TooManyVerts();

                return UndoResult.LineRemoved;
            }
        }
        else
        {
            return UndoResult.UndoFailed;
        }
    }

    /// <summary>
    /// Destroy is deferred by Unity until after the current frame's update, so the caller's
    /// remaining code still runs.
    /// </summary>
    public virtual void Remove()
    {
        lines.Clear();

        if (lines.Count == 0)
        {
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Stamps lastModified with the current UTC time on every call, then stores each line's
    /// abstract points rather than its mesh vertices, with color, simplified flag, z index and
    /// thickness.
    /// </summary>
    public virtual DrawingData GetDrawingData()
    {
        lastModified = DateTime.UtcNow;

        DrawingData data = new DrawingData();

        if (lastModified.HasValue)
        {
            data.lastModified = lastModified.Value;
        }

        data.type = drawingType;
        data.name = this.name;
        data.lines = new List<LineData>();

        foreach (var line in lines)
        {
            LineData ld = new LineData();

            ld.points = new List<Vector3Data>();
            foreach (var point in line.abstractPoints)
            {
                ld.points.Add(point.ToVector3Data());
            }
            var c = line.material.color;

            ld.simplified = line.simplified;
            ld.zIndex = line.zIndex;
            ld.color = new Vector4Data(c.r, c.g, c.b, c.a);
            ld.thickness = line.thickness;

            data.lines.Add(ld);
        }

        return data;
    }

    /// <summary>
    /// Rebuilds each stored line through CreateNewLine, LoadLineData, LineFromData and
    /// CompleteCurrentLine. A line without points is skipped, but its color and thickness still
    /// become current. A load with no usable lines marks the drawing completed so Update stops
    /// taking input.
    /// </summary>
    public virtual bool LoadDrawing(DrawingData drawingData, bool skipComplete = false)
    {
        if (drawingData.lines.Count > 0)
        {
            this.lastModified = drawingData.lastModified;

            lines.Clear();

            this.name = drawingData.name;

            foreach (var lineData in drawingData.lines)
            {
                _lineColor = new Color(lineData.color.w, lineData.color.x, lineData.color.y, lineData.color.z);

                thickness = lineData.thickness;

                if (lineData.points.Count == 0)
                {
                    continue;
                }

                CreateNewLine(false);
                _currentLine.LoadLineData(lineData);

                LineFromData();

                CompleteCurrentLine();
            }

            if (lines.Count > 0)
            {
                // New strokes after a load go one layer above the last loaded line.
                _zIndex = lines[lines.Count - 1].zIndex + 1;

                if (!skipComplete)
                {
                    Complete();
                }

                return true;
            }
            else
            {
                Debug.LogWarning(gameObject.name + " " + gameObject.GetInstanceID() + " could not create lines from drawingData");
                completed = true;
                return false;
            }
        }
        else
        {
            Debug.LogWarning(this.gameObject.name + " " + this.gameObject.GetInstanceID() + " attempted to load drawingData with no lines");
            completed = true;
            return false;
        }
    }

    /// <summary>
    /// Empty hook run after each line's data is loaded and before that line is completed.
    /// </summary>
    protected virtual void LineFromData()
    {

    }
}
