/*
 * Confirmation drop-down for deleting a sketchbook drawing. Show previews the drawing, fills the
 * prompt with its name and tweens in. Hide tweens out, and the object deactivates once the reverse
 * tween finishes.
 */
using UnityEngine;

public class UIConfirmDeleteDropDown : MonoBehaviour 
{
	#region Public Properties
	public UIDrawing drawing;
	public bool visible = false;
	#endregion
	
	private bool _hiding = false;
	private UILabel _label;
	private TweenPosition _tweenPosition;
	
	void Awake()
	{
		_tweenPosition = GetComponent<TweenPosition>();
		_label = GetComponentInChildren<UILabel>();
		
		// The callback is registered in Awake, before Start deactivates the object, so it is in
		// place for the first Show.
		EventDelegate.Add(_tweenPosition.onFinished, TweenFinished);
	}

	void Start()
	{
		gameObject.SetActive(false);
	}

	public void Show(DrawingData drawingData)
	{
		visible = true;
		drawing.LoadDrawing(drawingData);
		// "<DRAWING>" is replaced with the drawing's name, then the whole prompt is uppercased.
		_label.text = Localization.Get("SketchbookDeleteConfirm").Replace("<DRAWING>", drawingData.name).ToUpperInvariant();
		_hiding = false;
		gameObject.SetActive(true);

		if(_tweenPosition.tweenFactor < 0.5f)
		{
			UISoundController.instance.PlayMenuShowSound();
		}

		_tweenPosition.PlayForward();
	}
	
	public void Hide() 
	{
		if(!_hiding)
		{
			// visible clears at once on Hide, while _hiding stays set until the tween ends.
			visible = false;
			_hiding = true;

			if(_tweenPosition.tweenFactor > 0.5f)
			{
				UISoundController.instance.PlayMenuHideSound(0.5f);
			}
			
			_tweenPosition.PlayReverse();
		}
	}
	
	public void TweenFinished()
	{
		if(_hiding)
		{
			_hiding = false;
			gameObject.SetActive(false);
		}
	}
}
