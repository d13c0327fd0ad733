using UnityEngine;
using System.Linq;

//Dynamically sized 2d drawing based on distance
public class AdaptiveDrawing : Drawing {
	protected LayerMask _layerMask;
	public float heightOffset;
	public Vector3 pivotVertex;
	private float screenWidth;
	protected Vector3 worldPoint;
	protected float _rayOffset;

	public override void Awake()
	{
		base.Awake();
		_layerMask = LayerMaskConstants.Terrain;
	}

	public override void Start()
	{
		base.Start();
		splitMode = DrawingSplitMode.LineAABB;
		thickness = 0.5f;
	}

	public override bool GetNewPoint(){
		// The input point is placed 45 units in front of the main camera and then converted into
		// this drawing's local space.
		_inputPoint = transform.InverseTransformPoint(mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 45f)));
		return (_inputPoint != mainCamera.transform.position);
	}

	public void CenterTransform(){ //recenter object pivot to bottom center of object
		// Expects lines[0] to have at least one original vertex; Complete checks this before
		// calling.
		pivotVertex = lines[0].originalVertices[0];
		float xMinVert = pivotVertex.x;
		float xMaxVert = pivotVertex.x;
		foreach (var line in lines){
			foreach (var vertex in line.mesh.vertices){
				// The pivot takes y and z from the lowest vertex, but x is the middle of the x
				// extents. For example, x from -2 to 6 gives a pivot x of 2.
				if (vertex.y < pivotVertex.y){ //logical Y
					pivotVertex.y = vertex.y;
					pivotVertex.z = vertex.z;
				}
				if (vertex.x < xMinVert){ //logical x
					xMinVert = vertex.x;
				}
				if (vertex.x > xMaxVert){ //logical x
					xMaxVert = vertex.x;
				}
			}
		}
		pivotVertex.x = (xMinVert + xMaxVert) / 2f;
		foreach (var line in lines){
			// Meshes shift by -pivot and the transform moves to the pivot, so the pivot vertex
			// becomes the local origin.
			line.TransposeMesh(-1 * pivotVertex);
		}
		transform.position = pivotVertex;

		//logical world coordinates
		xMin -= pivotVertex.x;
		xMax -= pivotVertex.x;
		yMin -= pivotVertex.y;
		yMax -= pivotVertex.y;
	}

	//called when a drawing is done, and is sized and scaled appropriately
	public override void Complete(){
		base.Complete();
		Line line = lines != null ? lines.FirstOrDefault() : null;
		if (line == null || line.originalVertices == null || line.originalVertices.Length == 0){
			return;
		}
		CenterTransform();

		worldPoint = transform.position;
		Vector3 initialScreenPosition = mainCamera.WorldToScreenPoint(worldPoint); //initialize array of relevant coordinates for the drawing
		Vector3 originScreenPoint = mainCamera.WorldToScreenPoint(transform.TransformPoint(new Vector3(xMin, yMin, 0))); //world coordinates transformed to bottom left corner of drawing (origin point)
		Vector3 maxScreenPoint = mainCamera.WorldToScreenPoint(transform.TransformPoint(new Vector3(xMax, yMax, 0))); //world coordinates transformed to top right corner (end point)
		// The screen width is measured before the move. After the move, the scale restores it. For
		// example, 200px before and 100px after gives a scale of ×2.
		screenWidth = maxScreenPoint.x - originScreenPoint.x; //width of drawing
		Vector3 destination = GetProjectedPosition(initialScreenPosition);
		Vector3 offset = destination - worldPoint; //difference between initial drawing position and projection of drawing
		transform.position += offset;

		Vector3 sameOrigin = mainCamera.WorldToScreenPoint(transform.TransformPoint(new Vector3(xMin, yMin, 0)));
		Vector3 sameMax = mainCamera.WorldToScreenPoint(transform.TransformPoint(new Vector3(xMax, yMax, 0)));
		float currentWidth = sameMax.x - sameOrigin.x;
		float scaleOffset = screenWidth / currentWidth; //original drawing width / current drawing width
		transform.localScale *= scaleOffset; //modify scale based on offset

		//have it face the camera
		Billboard billboard = gameObject.AddComponent<Billboard>();
		// The billboard is given the camera's pitch as its x rotation.
		billboard.xRotationOffset = mainCamera.transform.rotation.eulerAngles.x;
	}

	protected virtual Vector3 GetProjectedPosition(Vector3 screenPoint){
		Vector3 translation = Vector3.zero;
		// The offset runs along the camera pitch. It shifts both the ray origin and worldPoint,
		// which stays changed after this call.
		if (heightOffset != 0){
			float radians = mainCamera.transform.rotation.eulerAngles.x * Mathf.PI / 180;
			translation = (new Vector3(0, Mathf.Sin(radians), Mathf.Cos(radians))) * -1 * heightOffset;
			worldPoint += translation;
		}
		Vector3 point = worldPoint;
		Ray ray = mainCamera.ScreenPointToRay(screenPoint);
		ray.origin += translation;
		RaycastHit hit;
		// If nothing on the terrain layer is hit within 10000 units, the position falls back to
		// worldPoint.
		if (Physics.Raycast(ray, out hit, 10000f, _layerMask)) {
			point = hit.point;
		}
		// Pulls the point back toward the ray origin by _rayOffset units, so it sits in front of
		// the hit surface.
		if (_rayOffset != 0){
			var normalized = ray.origin - point;
			normalized.Normalize();
			point += (normalized * _rayOffset);
		}
		return point;
	}
}
