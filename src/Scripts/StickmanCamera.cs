/*
 * Saves the current contents of the assigned RenderTexture as a PNG in the persistent data folder
 * whenever rasterizeTrigger is set, for example from the inspector during play.
 */
using UnityEngine;
using System.IO;

public class StickmanCamera : MonoBehaviour {

	public bool rasterizeTrigger;
	public RenderTexture texture;

	private void Update() {

		if (rasterizeTrigger) {

			// The flag is cleared first so that each time it is set produces exactly one capture.
			rasterizeTrigger = false;
			Rasterize ();
		
		}
	
	}

	private void Rasterize() {

		RenderTexture.active = texture;

		Vector2 size = new Vector2 (texture.width, texture.height);

		//Render
		Texture2D output = new Texture2D ((int)size.x, (int)size.y, TextureFormat.ARGB32, false);
		output.ReadPixels (new Rect (0f, 0f, size.x, size.y), 0, 0);
		RenderTexture.active = null;

		//Do encoding
		byte[] bytes = output.EncodeToPNG ();

		Debug.Log (Application.persistentDataPath);
		File.WriteAllBytes(Application.persistentDataPath + "/stickmantest.png", bytes);

	}
		

}
