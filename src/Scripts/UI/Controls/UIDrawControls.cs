using UnityEngine;

/* UIDrawControls is a small menu bar that is displayed while we are drawing. 
It looks like Draw <ITEM> with Complete/Undo buttons but no longer manages the backbutton or clearing. */
public class UIDrawControls : MonoBehaviour 
{
	public static UIDrawControls instance;
	private TweenPosition _tweenPosition;
	/// <summary>
	/// These are seconds left before a deferred Show may start. They are counted in unscaled time,
	/// so the countdown still runs while the time scale is 0.
	/// </summary>
	private float _justHidCounter;
	private bool _needToShow;
	
	void Awake() 
	{	
		instance = this;
		_tweenPosition = GetComponent<TweenPosition>();
	}

	void Update()
	{
		if(_justHidCounter > 0.0f)
		{
			_justHidCounter -= Time.unscaledDeltaTime;
		}
		else if(_needToShow)
		{
			_needToShow = false;

			if(_tweenPosition.tweenFactor < 0.5f)
			{
				UISoundController.instance.PlayBarShowSound();
			}
			
			_tweenPosition.PlayForward();
		}
	}
	
	/* On Show() we display an animation, delayed until the bar has finished hiding. */
	public void Show() 
	{
		if(_justHidCounter > 0.0f)
		{
			_needToShow = true;
		}
		else
		{
			if(_tweenPosition.tweenFactor < 0.5f)
			{
				UISoundController.instance.PlayBarShowSound();
			}

			_tweenPosition.PlayForward();
		}
	}
	
	public void Hide() 
	{	
		// Hide cancels any deferred Show, so the bar stays hidden.
		_needToShow = false;
		_tweenPosition.PlayReverse();
		_justHidCounter = 0.25f;
	}
	
	public void Complete() 
	{
		if(DrawingManager.instance.currentDrawing)
		{
			// Pickaxe, Sword, Key and Friend ask for a name first, and so does Stickman outside
			// the intro. Every other type completes at once.
			switch(DrawingManager.instance.currentDrawing.drawingType)
			{
			case DrawingType.Pickaxe:
			case DrawingType.Sword:
			case DrawingType.Key:
			case DrawingType.Friend:
				UINameDropDown.instance.Show();
				break;
			case DrawingType.Stickman:
				if(DrawingManager.instance.intro)
				{
					DrawingManager.instance.CompleteCurrentDrawing();
				}
				else
				{
					UINameDropDown.instance.Show();
				}
				break;
			default:
				DrawingManager.instance.CompleteCurrentDrawing();
				break;
			}
		}
	}
	
	public void Undo() 
	{
		DrawingManager.instance.UndoCurrentDrawing();
	}
}
