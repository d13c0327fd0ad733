/*
 * Base for sliding menus driven by a TweenPosition. Awake hides the object and hooks TweenFinished
 * to the tween's end. Show pauses game time, hides the game UI and plays the tween forward. Hide
 * plays it back once. When that reverse ends, TweenFinished deactivates the object and can restore
 * the game UI.
 */
using UnityEngine;

public class UIDropDown : MonoBehaviour
{
    protected bool _hiding = false;
    protected TweenPosition _tweenPosition;
    public bool showGameScreenOnHide = true;

    protected virtual void Awake()
    {
        gameObject.SetActive(false);
        _tweenPosition = GetComponent<TweenPosition>();
        EventDelegate.Add(_tweenPosition.onFinished, TweenFinished);
    }
    public virtual void Show()
    {
        if (GameScreen.instance)
        {
            GameScreen.instance.SetTimeScale(0f);
            GameScreen.instance.HideGameUI();
            GameScreen.instance.menuBackground.SetActive(true);
        }
        _hiding = false;
        gameObject.SetActive(true);
        // The open sound plays only while the tween is mostly closed, so calling Show on a panel
        // already open does not play it again.
        if (_tweenPosition.tweenFactor < 0.5f)
        {
            UISoundController.instance.PlayMenuShowSound(0f);
        }
        _tweenPosition.PlayForward();
    }
    public virtual void Hide()
    {
        // _hiding stops repeated Hide calls from restarting the reverse tween and sound.
        // TweenFinished uses the same flag to tell a closing finish from an opening one.
        if (!_hiding)
        {
            _hiding = true;
            if (_tweenPosition.tweenFactor > 0.5f)
            {
                UISoundController.instance.PlayMenuHideSound(0.5f);
            }
            _tweenPosition.PlayReverse();
        }
    }
    public virtual void TweenFinished()
    {
        if (_hiding)
        {
            _hiding = false;
            gameObject.SetActive(false);
            if (showGameScreenOnHide && GameScreen.instance)
            {
                GameScreen.instance.ShowGameUI();
                GameScreen.instance.menuBackground.SetActive(false);
            }
        }
    }
    protected virtual void OnBackButton()
    {
        Hide();
    }
}
