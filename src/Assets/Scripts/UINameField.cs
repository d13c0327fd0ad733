using UnityEngine;

/* UINameField is the text field of the name drop-down: it shows the name of the drawing being named and renames the
drawing as the player types. The drawing is the one being drawn, or, when a stickman is named in the intro after it
was completed, the player's stickman. An empty name falls back to the drawing type's name. */
[RequireComponent(typeof(UIInput))]
public class UINameField : MonoBehaviour
{
	private UIInput _input;
	private DrawingType _drawingType;

	void Awake()
	{
		_input = GetComponent<UIInput>();
		EventDelegate.Add(_input.onChange, OnChange);
	}

	public void OnShow(DrawingType drawingType)
	{
		_drawingType = drawingType;
		Drawing drawing = NamedDrawing();
		_input.value = drawing ? drawing.name : Localization.Get(drawingType.ToString());
	}

	private void OnChange()
	{
		Drawing drawing = NamedDrawing();
		if(drawing)
		{
			string typed = _input.value.Trim();
			drawing.name = typed.Length > 0 ? typed : Localization.Get(_drawingType.ToString());
		}
	}

	private Drawing NamedDrawing()
	{
		if(DrawingManager.instance && DrawingManager.instance.currentDrawing)
		{
			return DrawingManager.instance.currentDrawing;
		}
		if(_drawingType == DrawingType.Stickman && Player.instance)
		{
			return Player.instance.stickman;
		}
		return null;
	}
}
