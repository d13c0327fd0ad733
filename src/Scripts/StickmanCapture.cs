/*
 * Builds a StickmanDrawing from the selected saved stickman data and renders it through a child
 * camera into a RenderTexture sized to the drawing's aspect ratio. Capture starts this, either
 * through captureTrigger in Update or by a direct call. LateUpdate then counts frames before
 * Rasterize reads the pixels back. Rasterize shows the congration object, detaches the texture
 * from the camera and hides the drawing.
 */
using UnityEngine;
using System.IO;

public class StickmanCapture : MonoBehaviour {

	StickmanDrawing _stickmanDrawing;

	public RenderTexture texture;
	public bool captureTrigger;

	int captureTimer;

	bool _capturing;

	public int renderSize = 1024;

	Camera _camera;

	Vector2 _textureSize;

	DrawingData _data;

	public string stickmanName;
	public bool useStickmanName;

	public GameObject pressplay;
	public GameObject congration;

	public void Update() {
	
		if (captureTrigger) {

			captureTrigger = false;

			Capture ();


			return;

		}

		
		
	}

	void Start() {
		pressplay.SetActive (false);

		_camera = GetComponentInChildren<Camera> ();
	}

	void LateUpdate() {

		if (_capturing) {

			captureTimer++;

			// Rasterize runs on the 50th LateUpdate after Capture; the delay is counted in frames,
			// not seconds.
			if (captureTimer >= 50) {
			
				Rasterize ();

				_capturing = false;

				captureTimer = 0;

			}

		}
		
	}

	public void Capture() {

		if(SaveGameManager.instance.GetSelectedData(out _data, DrawingType.Stickman)) {

			_stickmanDrawing = new GameObject().AddComponent<StickmanDrawing>();
			_stickmanDrawing.transform.parent = transform;
			_stickmanDrawing.gameObject.layer = gameObject.layer;
			_stickmanDrawing.transform.localPosition = Vector3.zero;
			_stickmanDrawing.transform.localScale = Vector3.one;

			_stickmanDrawing.LoadDrawing (_data, false);
			_stickmanDrawing.distortion.animator.enabled = false;

			_capturing = true;

			float ratio = _stickmanDrawing.transform.localScale.x / _stickmanDrawing.transform.localScale.y;

			if (_camera.targetTexture != null) {

				_camera.targetTexture.Release ();

			}


			// Example: a localScale of 0.5 by 1 gives ratio 0.5, and with renderSize 1024 that
			// makes a 512 by 1024 texture; a ratio of 2 gives 1024 by 512.
			if (ratio < 1) {
		
				_textureSize = new Vector2 ((int)(ratio * renderSize), renderSize);
			
			} else {
			
				_textureSize = new Vector2 (renderSize, (int)(renderSize / ratio));					
				
			}

			texture = new RenderTexture ((int)_textureSize.x, (int)_textureSize.y, 24);
			texture.Create ();
		
			_camera.targetTexture = texture;

			if (useStickmanName) {
			
				stickmanName = _stickmanDrawing.name;
				
			}

		}

	
	}

	private void Rasterize() {

		RenderTexture.active = texture;

		Vector2 size = new Vector2 (texture.width, texture.height);

		//Render
		Texture2D output = new Texture2D ((int)size.x, (int)size.y, TextureFormat.ARGB32, false);
		output.ReadPixels (new Rect (0f, 0f, size.x, size.y), 0, 0);
		RenderTexture.active = null;

		congration.SetActive (true);

		_camera.clearFlags = CameraClearFlags.SolidColor;
		_camera.targetTexture = null;
        _stickmanDrawing.gameObject.SetActive(false);

	}

}
