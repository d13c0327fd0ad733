/*
 * Opens and closes a speech bubble with scale and position tweens, slides it sideways and fills it
 * with localised text or one child animation. An animation requested before the open tween
 * finishes waits until OnTweenFinished sets the flag and Update shows it. Update also keeps the
 * bubble unmirrored and shakes the text. A "complete" message from the Messenger closes any bubble
 * whose hideOnComplete is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpeechBubble : MonoBehaviour
{
	public UIWidget spriteContainer;
	public UISprite bubble;
	public HorizontalAlignment bubbleAlignment;
	public float _position;
	public bool followPlayer;
	public float distanceMod = 20;
	public int fontSize = 48;

	[HideInInspector]
	public SpeechBubbleAnimation currentSpeechAnimation;
	public List<SpeechBubbleAnimation> speechAnimations;
	public bool visible;
	public bool hideOnComplete;
	public SpeechBubbleTextEffect textEffect;

	private float _lastPosition;
	private Vector3 _originalTextPosition;
	private TweenScale _tweenScale;
	private TweenPosition _tweenPosition;
	private UILabel _uiLabel;
	private float _animDelayCounter;
	private bool _animWaitForTween;
	private bool _tweenFinished;

	void Start ()
	{
		_tweenScale = GetComponentInChildren<TweenScale>();
		_tweenPosition = GetComponentInChildren<TweenPosition>();
		_tweenScale.tweenFactor = 0;
		_tweenScale.enabled = false;
		if(_tweenPosition)
		{
			_tweenPosition.tweenFactor = 0;
			_tweenPosition.enabled = false;
		}
		else
		{
			Debug.LogWarning(gameObject.name + " is missing _tweenPosition");
		}
		_uiLabel = GetComponentInChildren<UILabel>();
		_originalTextPosition = _uiLabel.transform.localPosition;

		if(Messenger.instance)
		{
			Messenger.instance.Subscribe("speech", OnSpeechMessage);
		}
		spriteContainer.transform.localScale = Vector3.zero;
	}

	void Update ()
	{
		if(_position != _lastPosition)
		{
			_lastPosition = _position;
			// Example: a width of 160 and a _position of 1 give x = 100. An active animation gets
			// that x divided by 100, which here is 1.
			bubble.transform.localPosition = new Vector3(_position * bubble.width/1.6f, 0, 0);
			if(currentSpeechAnimation)
			{
				Vector3 speechPosition = currentSpeechAnimation.transform.localPosition;
				speechPosition.x = bubble.transform.localPosition.x/100;
				currentSpeechAnimation.transform.localPosition = speechPosition;
			}
		}

		if(_animWaitForTween && _tweenFinished)
		{
			_animWaitForTween = false;
			if(currentSpeechAnimation)
			{
				currentSpeechAnimation.Show();
			}
		}

		if(followPlayer)
		{
			// The player's offset is clamped to ±distanceMod and scaled to -1..1. A player 10
			// units to the right with distanceMod 20 gives 0.5.
			_position = Mathf.Clamp(Player.instance.transform.position.x - transform.position.x, -distanceMod, distanceMod) / distanceMod;
		}
		else
		{
			switch(bubbleAlignment)
			{
				case HorizontalAlignment.Center:
					// Center drifts toward 0 at one unit per second and snaps to 0 once inside
					// ±0.1, so it does not jitter around zero.
					if(_position != 0)
					{
						if(_position > 0.1f)
						{
							_position -= Time.deltaTime;
						}
						else if(_position < -0.1f)
						{
							_position += Time.deltaTime;
						}
						else
						{
							_position = 0;
						}
					}
					break;
				case HorizontalAlignment.Left:
					if(_position < 1)
					{
						_position += Time.deltaTime;
					}
					break;
				case HorizontalAlignment.Right:
					if(_position > -1)
					{
						_position -= Time.deltaTime;
					}
					break;
			}
		}

		// A negative world x scale means a parent is mirrored, and flipping the local x keeps the
		// text readable.
		if(transform.lossyScale.x < 0)
		{
			Vector3 flipper = transform.localScale;
			flipper.x *= -1;
			transform.localScale = flipper;
		}

		// While a cutscene is skipped, "Next" fires every frame so the animation runs through its
		// states.
		if(MainCamera.instance && MainCamera.instance.skippingCutscene && currentSpeechAnimation && currentSpeechAnimation.visible)
		{
			currentSpeechAnimation.animator.SetTrigger("Next");
		}

		switch(textEffect)
		{
			case SpeechBubbleTextEffect.Shake:
				Vector3 newPosition = _originalTextPosition;
				// Integer Random.Range excludes the max, so with a fontSize of 36 the offsets run
				// from -9 to 8.
				newPosition.x += Random.Range(-fontSize/4, fontSize/4);
				_uiLabel.transform.localPosition = newPosition;
				break;
		}
	}

	public void SetTextKey (string textKey, int newFontSize = 36)
	{
		// Resolves the key, fills both name placeholders and uppercases the whole result. The font
		// size passed in also replaces the fontSize field that the shake uses.
		string key = Localization.Get(textKey);
		key = key.Replace("<FRIENDNAME>", SaveGameManager.instance.friendName);
		key = key.Replace("<PLAYERNAME>", SaveGameManager.instance.playerName).ToUpperInvariant();
		_uiLabel.fontSize = fontSize = newFontSize;
		_uiLabel.text = key;
	}

	public void ShowAnimation (int index = 0, string initialState = "")
	{
		SetTextKey(string.Empty);

		// Picks the animation at index and hides every other one. An index out of range leaves the
		// previous current animation in place.
		for(int i = 0; i < speechAnimations.Count; i++)
		{
			if(i == index)
			{
				currentSpeechAnimation = speechAnimations[i];
				if(!string.IsNullOrEmpty(initialState))
				{
					currentSpeechAnimation.initialState = initialState;
				}
			}
			else
			{
				speechAnimations[i].Hide();
			}
		}

		if(!visible)
		{
			Show();
		}

		// Before the open tween finishes, the animation waits for Update to show it.
		if(_tweenFinished)
		{
			currentSpeechAnimation.Show();
		}
		else
		{
			_animWaitForTween = true;
		}
	}

	public void HideAnimation ()
	{
		_tweenFinished = true;
		_animWaitForTween = false;
		for(int i = 0; i < speechAnimations.Count; i++)
		{
			speechAnimations[i].Hide();
		}
	}

	public void OnClick ()
	{
		if(visible && currentSpeechAnimation)
		{
			if(currentSpeechAnimation.visible)
			{
				if(currentSpeechAnimation.animator)
				{
					currentSpeechAnimation.animator.SetTrigger("Next");
				}
			}
		}
	}

	public void OnTweenFinished ()
	{
		_tweenFinished = true;
	}

	public void Show (float time = -1)
	{
		if(!visible)
		{
			_tweenFinished = false;
			visible = true;
			switch(bubbleAlignment)
			{
				case HorizontalAlignment.Center:
					_position = 0;
					break;
				case HorizontalAlignment.Left:
					_position = 1;
					break;
				case HorizontalAlignment.Right:
					_position = -1;
					break;
			}

			_tweenScale.PlayForward();
			if(_tweenPosition)
			{
				_tweenPosition.PlayForward();
			}
		}

		// The timed hide is scheduled on every call with a positive time, even if the bubble was
		// already open.
		if(time > 0)
		{
			StartCoroutine(WaitThenHide(time));
		}
	}

	public void Hide ()
	{
		_tweenFinished = false;
		if(visible)
		{
			visible = false;
			HideAnimation();
			_tweenScale.PlayReverse();
			if(_tweenPosition)
			{
				_tweenPosition.PlayReverse();
			}
		}
	}

	private IEnumerator WaitThenHide (float time)
	{
		yield return new WaitForSeconds(time);
		Hide();
	}

	private void OnSpeechMessage (Message message)
	{
		// Every subscribed bubble receives each "complete" message. Clearing the flag limits the
		// auto-hide to one time until the flag is set again.
		if(message.message == "complete" && hideOnComplete)
		{
			hideOnComplete = false;
			Hide();
			HideAnimation();
		}
	}

	private void OnDestroy ()
	{
		if(Messenger.instance)
		{
			Messenger.instance.Unsubscribe("speech", OnSpeechMessage);
		}
	}
}
