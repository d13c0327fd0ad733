using UnityEngine;

/* TitleScreenStickman loads the saved drawing of the stickman and instantiates its mesh on the TitleScreen scene. */
public class TitleScreenStickman : MonoBehaviour 
{	
	private StickmanDrawing _stickmanDrawing;
	public bool enableAnimation = true;

	void Start()
	{
		DrawingData data;
		// Nothing is spawned when no stickman drawing is selected.
		if(SaveGameManager.instance.GetSelectedData(out data, DrawingType.Stickman))
		{
			_stickmanDrawing = new GameObject().AddComponent<StickmanDrawing>();
			_stickmanDrawing.transform.parent = transform;
			_stickmanDrawing.gameObject.layer = gameObject.layer;
			_stickmanDrawing.transform.localPosition = Vector3.zero;
			_stickmanDrawing.transform.localScale = Vector3.one;
			_stickmanDrawing.name = "Stickman";
			_stickmanDrawing.LoadDrawing(data);

			// This relies on distortion.animator being available as soon as LoadDrawing returns.
			if(!enableAnimation) _stickmanDrawing.distortion.animator.enabled = false;
		}
	}
}
