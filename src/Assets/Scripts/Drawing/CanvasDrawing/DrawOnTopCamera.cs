/*
 * Copies field of view and clip planes from the main camera only when MainCamera sets
 * updateDrawOnTop, then clears that flag so each request is copied once.
 */
using UnityEngine;

public class DrawOnTopCamera : MonoBehaviour {
	public Camera camera;

	void Awake(){
		camera = GetComponent<Camera>();
	}

	void Update() {
		if (MainCamera.instance && MainCamera.instance.updateDrawOnTop) {
			camera.fieldOfView = MainCamera.instance.camera.fieldOfView;
			camera.farClipPlane = MainCamera.instance.camera.farClipPlane;
			camera.nearClipPlane = MainCamera.instance.camera.nearClipPlane;

			MainCamera.instance.updateDrawOnTop = false;
		}
	}
}
