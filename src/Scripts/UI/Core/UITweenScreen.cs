using UnityEngine;

/* A screen that slides in and out with its TweenPosition: Open switches it on (stopping the game while it is open
when asked), SlideIn plays it in, Hide plays it out and switches it off once the tween is done. The pause, puzzle,
received-drawing and purchase screens share it. */
[RequireComponent(typeof(TweenPosition))]
public class UITweenScreen : MonoBehaviour
{
	public bool visible = false;

	protected TweenPosition _tweenPosition;
	protected bool _hiding = false;

	protected virtual void Awake()
	{
		_tweenPosition = GetComponent<TweenPosition>();
		_tweenPosition.enabled = false;
		EventDelegate.Add(_tweenPosition.onFinished, TweenFinished);
	}

	protected void Open(bool stopGame)
	{
		visible = true;
		_hiding = false;
		if(stopGame && GameScreen.instance)
		{
			GameScreen.instance.SetTimeScale(0f);
		}
		gameObject.SetActive(true);
	}

	protected void SlideIn()
	{
		if(_tweenPosition.tweenFactor < 0.5f)
		{
			UISoundController.instance.PlayMenuShowSound();
		}
		_tweenPosition.PlayForward();
	}

	public void Hide()
	{
		if(visible && !_hiding)
		{
			_hiding = true;
			if(_tweenPosition.tweenFactor > 0.5f)
			{
				UISoundController.instance.PlayMenuHideSound();
			}
			_tweenPosition.PlayReverse();
		}
	}

	public void TweenFinished()
	{
		if(_hiding)
		{
			_hiding = false;
			visible = false;
			gameObject.SetActive(false);
		}
	}
}
