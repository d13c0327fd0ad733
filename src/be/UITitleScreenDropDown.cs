/*
 * Slides a menu panel with its TweenPosition. Show activates the object and plays the tween
 * forward. Hide sets _hiding and plays the tween in reverse. When the tween finishes during a
 * hide, TweenFinished deactivates the object and clears visible. Show and the finished hide also
 * notify TitleScreenManager.instance when it exists.
 */
using UnityEngine;

public class UITitleScreenDropDown : MonoBehaviour {

	public bool visible = false;

	protected bool _hiding = false;
	protected TweenPosition _tweenPosition = null;


	/// <summary>
	/// The panel starts inactive. Registering the finish callback here means it is in place before
	/// any Show; this requires a TweenPosition on the same object.
	/// </summary>
	protected virtual void Awake () {
		gameObject.SetActive (false);
		_tweenPosition = GetComponent<TweenPosition> ();
		EventDelegate.Add (_tweenPosition.onFinished, TweenFinished);
	}


	public virtual void Show () {
		visible = true;
		if(TitleScreenManager.instance) {
			TitleScreenManager.instance.OnMenuShow();
		}
		_hiding = false;
		gameObject.SetActive (true);
		// The show sound plays only when the panel is less than halfway out, so reversing a
		// half-finished hide stays silent.
		if (_tweenPosition.tweenFactor < 0.5f) {
			UISoundController.instance.PlayMenuShowSound(0.0f);
		}
		_tweenPosition.PlayForward ();
	}

	public virtual void Hide () {
		// While a hide is pending, repeated calls do not restart the reverse tween or replay the
		// sound.
		if (!_hiding) {
			_hiding = true;
			if (_tweenPosition.tweenFactor > 0.5f) {
				UISoundController.instance.PlayMenuHideSound(0.5f);  
			}
			_tweenPosition.PlayReverse ();
		}
	}

	public virtual void TweenFinished () {
		// The finish callback acts only for a pending hide. Show clears _hiding, so a hide
		// interrupted by Show never deactivates the panel.
		if (_hiding) {
			_hiding = false;
			gameObject.SetActive (false);
			if(TitleScreenManager.instance) {
				TitleScreenManager.instance.OnMenuHide();
			}
			visible = false;
		}
	}

	protected virtual void OnBackButton () {
		Hide();
	}
}
