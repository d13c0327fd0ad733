/*
 * Base for drawings placed in world space, using XYZ line meshes and 0.5 z spacing. LoadDrawing
 * rebuilds the lines from saved data with splitting off and XY meshes, skipping lines that have no
 * points, then restores both settings on success.
 */
using UnityEngine;

public class WorldDrawing : Drawing {

    protected LayerMask _layerMask;

    public override void Awake(){
		base.Awake();
		_lineMeshType = LineMeshType.XYZ;
		zSpacing = 0.5f;
	}
	
	public override bool LoadDrawing(DrawingData drawingData, bool skipComplete = false){
		bool success = false;
		DrawingSplitMode splitMode = this.splitMode;
		this.splitMode = DrawingSplitMode.None;

		if(_lineMeshType == LineMeshType.XYZ)
			_lineMeshType = LineMeshType.XY;

		if(drawingData.lines.Count > 0){

			lines.Clear();
			this.name = drawingData.name;

			foreach(LineData linedata in drawingData.lines){

				if(linedata.points.Count == 0)
					continue;

				CreateNewLine(false);
				_currentLine.LoadLineData(linedata);
				LineFromData();
				CompleteCurrentLine();
			}

			if(lines.Count > 0){

				// New lines continue one z index past the last loaded one. skipComplete lets the
				// caller run Complete itself.
				_zIndex = lines[lines.Count-1].zIndex + 1;
				
				if(!skipComplete)
					Complete();



				success = true;
			}else{
                Debug.LogWarning(gameObject.name + " " + gameObject.GetInstanceID() + " could not create lines from drawingData");
				completed = true;
				return false;
			}
		}else{
			Debug.LogWarning(gameObject.name + " " + gameObject.GetInstanceID() + " attempted to load drawingData with no lines");
			completed = true;
			return false;
		}

		_lineMeshType = LineMeshType.XYZ;
		this.splitMode = splitMode;
		return success;
	}
}
