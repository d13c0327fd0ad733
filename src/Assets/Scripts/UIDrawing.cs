/*
 * Renders a saved line drawing inside the UI and can load one on its own at start-up. Start can
 * pull the drawing from SaveGameManager, either the selected one or one by index. LoadDrawing
 * rebuilds the Line list from the DrawingData. MatchBounds fits the lines to the drawing's
 * extents, and to an attached Distortion if there is one. Update re-runs every line and draws its
 * mesh straight to the screen each frame. SetDeath passes a damage effect to every line.
 */
using UnityEngine;
public class UIDrawing : Drawing
{
    public bool loadDrawingOnStart = false;
    public DrawingType drawingTypeToLoad;
    public bool loadSelected = false;
    public short indexToLoad = 0;
    public Distortion distortion;
    Quaternion _initRot;

    /// <summary>
    /// Replaces the base Awake without calling it; its only job is to load the line shader that
    /// LoadDrawing gives to each new Line.
    /// </summary>
    public override void Awake()
    {
        _lineShader = Resources.Load<Shader>("Shaders/BlackLine");
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
        if (loadDrawingOnStart)
        {
            // Zeroing the rotation around LoadDrawing means the lines are built with no rotation
            // applied. The saved rotation is then put back.
            DrawingData data;
            if (loadSelected)
            {
                SaveGameManager.instance.GetSelectedData(out data, drawingTypeToLoad);
            }
            else
            {
                data = SaveGameManager.instance.GetData(drawingTypeToLoad, indexToLoad);
            }
            _initRot = transform.rotation;
            transform.rotation = Quaternion.identity;
            LoadDrawing(data);
            transform.rotation = _initRot;
        }
    }

    // Update is called once per frame
    public override void Update()
    {
        foreach (var line in lines)
        {
            line.Update();
            // Meshes go straight to Graphics.DrawMesh in the object's own layer, with no renderer
            // component. They therefore appear only in frames where this Update runs.
            Graphics.DrawMesh(line.mesh, transform.localToWorldMatrix, line.material, gameObject.layer);
        }
    }

    public void MatchBounds(bool normalizeScale = false)
    {
        foreach (Line line in lines)
        {
            // Each line is stretched to the current extents before any Distortion changes those
            // extents below.
            line.Stretch(transform.position.x, transform.position.y, width, height, xMin, yMin, normalizeScale);
        }
        if (distortion)
        {
            // The Vector3 built from two values has z = 0, so z is set back to 1 after
            // normalizing. Example: width 200 and height 100 against a 100×100 distortion give
            // (2,1), which normalizes to about (0.894, 0.447) with z = 1.
            transform.localScale = new Vector3(width / distortion.topWidth, height / distortion.leftHeight);
            transform.localScale = transform.localScale.normalized;
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1f);
            // The bounds then take the distortion's corner points, and its top and left sizes.
            yMax = distortion.TLold.y;
            xMin = distortion.TLold.x;
            yMin = distortion.BRold.y;
            xMax = distortion.BRold.x;
            width = distortion.topWidth;
            height = distortion.leftHeight;
        }
    }
    public override bool LoadDrawing(DrawingData drawingData, bool skipComplete = false)
    {
        // If the data has no line list, the method returns false and leaves the current lines in
        // place.
        if (drawingData.lines != null)
        {
            lines.Clear();
            foreach (var lineData in drawingData.lines)
            {
                // Lines with no points are skipped, so points[0] below always exists.
                if (lineData.points.Count == 0)
                {
                    continue;
                }

                // The stored vector maps w to red, x to green, y to blue and z to alpha.
                var color = new Color(lineData.color.w, lineData.color.x, lineData.color.y, lineData.color.z);
                _currentLine = new Line(_lineShader, color, lineData.thickness, LineMeshType.XY, transform);
                if (distortion)
                {
                    _currentLine.distortion = distortion;
                }
                lines.Add(_currentLine);
                _currentLine.AddSinglePoint(lineData.points[0].ToVector3());
                _currentLine.LoadLineData(lineData);
                _currentLine.Complete();
            }
            FindExtents();
            // Distorted drawings and Stickman drawings are stretched with normalized scale once
            // the extents are known.
            if (distortion || drawingData.type == DrawingType.Stickman)
            {
                MatchBounds(true);
            }
            if (distortion)
            {
                distortion.GetComponent<Animator>().SetTrigger("Done");
            }
            return true;
        }
        return false;
    }
    public void SetDeath(DamageSource damageSource)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            // loopDeath is set on each line before its death effect starts.
            lines[i].loopDeath = true;
            lines[i].SetDeath(damageSource);
        }
    }
}
