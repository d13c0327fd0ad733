/*
 * Tells drawings whether the left button is held over one of this object's own colliders, found by
 * a raycast from the CanvasCamera.
 */
using UnityEngine;

public class DrawCanvas : MonoBehaviour {
	protected Camera _canvasCamera;

	private bool _validTouch = false;
	private Collider[] _colliders;
	public float screenScale;

	private void Awake(){
		GameObject cameraObject = GameObject.FindGameObjectWithTag("CanvasCamera");
		if (cameraObject){
			_canvasCamera = cameraObject.GetComponent<Camera>();
		}

		_colliders = GetComponents<Collider>();
	}

	void Update(){
		if (Input.GetMouseButtonDown(0)){
			// A press that starts over a UI object tagged ColorPicker blocks drawing for that
			// whole hold, until the next press.
			_validTouch = !(UICamera.hoveredObject && UICamera.hoveredObject.tag == "ColorPicker");
		}
	}
	
	public bool MousePresent(){
		if (_validTouch && Input.GetMouseButton(0)){
			RaycastHit hit;
			Physics.Raycast(_canvasCamera.ScreenPointToRay(Input.mousePosition), out hit, 1000f);
			foreach (var collider in _colliders){
				if (hit.collider == collider){
					return true;
				}
			}
		}

		return false;
	}
}
