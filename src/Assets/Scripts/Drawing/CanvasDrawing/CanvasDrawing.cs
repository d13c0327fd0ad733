/*
 * A drawing whose points come from the mouse through the camera tagged CanvasCamera, but only
 * while the DrawCanvas reports the pointer over its own colliders. Awake attaches a Distortion
 * built from a prefab, turns on the combined mesh and takes its layer from DrawingManager. Each
 * new line gets that distortion and is marked to be simplified.
 */
using UnityEngine;

public class CanvasDrawing : Drawing {
	public uint id;
	protected DrawCanvas _canvas;
	protected Camera _canvasCamera;
	public Distortion distortion;

	public override void Awake()
	{
		base.Awake();
		_canvas = FindObjectOfType<DrawCanvas>();
		GameObject cameraObject = GameObject.FindGameObjectWithTag("CanvasCamera");
		if (cameraObject){
			_canvasCamera = cameraObject.GetComponent<Camera>();
		}

		LoadDistortion();
		useCombinedMesh = true;

		if (DrawingManager.instance){
			gameObject.layer = DrawingManager.instance.drawingLayer; //set the drawing layer based on the manager rather than being hardcoded
		}
	}

	public virtual void LoadDistortion(){
		GameObject distortionObject = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Distortion")) as GameObject;
		distortionObject.transform.parent = transform;
		distortionObject.transform.localPosition = Vector3.zero;
		distortion = distortionObject.GetComponent<Distortion>();
	}

	/// <summary>
	/// Local position is zeroed before the extents are found and the data saved, and the drawing is
	/// removed afterwards.
	/// </summary>
	public virtual void SaveAndRemove(short index){
		transform.localPosition = Vector3.zero;
		FindExtents();
		SaveGameManager.instance.SaveDrawing(GetDrawingData(), index);
		Remove();
	}

	public override void Complete()
	{
		base.Complete();
		distortion.transform.localPosition = Vector3.zero;
	}

	public override bool CreateNewLine(bool showUI = true)
	{
		if (base.CreateNewLine(showUI)){
			_currentLine.needSimplified = true;
			_currentLine.distortion = distortion;
			return true;
		}
		return false;
	}

	public override bool GetNewPoint(){
		if (_canvas.MousePresent()){
			// The depth is the negated camera z minus zSpacing times _zIndex. With the camera at z
			// -10, zSpacing 0.1 and index 3, the point lands 9.7 units from the camera, so higher
			// indices sit nearer to it.
			_inputPoint = transform.InverseTransformPoint(_canvasCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _canvasCamera.transform.position.z * -1 - (zSpacing * _zIndex))));
			return true;
		}
		return false;
	}

	public override void DrawNewLine(){
		if (!_lineStarted && ColorPicker.instance){
			ColorPicker.instance.CheckColor();
		}
		base.DrawNewLine();
	}
}
