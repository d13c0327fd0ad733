using UnityEngine;

/* UIDrawBar is a small menu bar that is displayed while we are drawing. 
It looks like Draw <ITEM> with a back button that cancels the current drawing. */
public class UIDrawBar : MonoBehaviour 
{
	private TweenPosition _tweenPosition;
	private UILabel _label;
	private UIButton _backButton;
	
	void Awake() 
	{
		_tweenPosition = GetComponent<TweenPosition>();
		_label = GetComponentInChildren<UILabel>();
		_backButton = GetComponentInChildren<UIButton>();
	}
	
	void Start() 
	{
		// The back button cancels the current drawing directly through DrawingManager.
		UIEventListener.Get(_backButton.gameObject).onClick += DrawingManager.instance.CancelCurrentDrawing;
	}
	
	/* On Show() we display an animation and text describing what we are drawing. */
	public void Show(DrawingType drawingType) 
	{
		// The sound only plays if the bar is mostly hidden, so calling Show while it is already
		// shown is silent.
		if(_tweenPosition.tweenFactor < 0.5f)
		{
			UISoundController.instance.PlayBarShowSound();
		}

		_tweenPosition.PlayForward();
		// The key is "Draw" plus the enum name, for example "DrawSword".
		_label.text = Localization.Get("Draw" + drawingType.ToString());
	}
	
	public void Hide() 
	{
		// As in Show, the hide sound only plays when the bar is more than half shown.
		if(_tweenPosition.tweenFactor > 0.5f)
		{
			UISoundController.instance.PlayBarHideSound();
		}

		_tweenPosition.PlayReverse();
	}
}
