using UnityEngine;
using System.Collections;

/* UIPauseMenu is shown from the pause button (or when the game loses focus). The game stands still while it is open:
time is stopped on Show and runs again when the player resumes. It leads to the settings menu, which brings the
pause menu back when it closes, and out to the title screen or level select. */
[RequireComponent(typeof(TweenPosition))]
public class UIPauseMenu : MonoBehaviour
{
	public UISettingsMenu settingsMenu;
	public bool visible = false;

	private TweenPosition _tweenPosition;
	private bool _hiding = false;

	void Awake()
	{
		_tweenPosition = GetComponent<TweenPosition>();
		_tweenPosition.enabled = false;
		EventDelegate.Add(_tweenPosition.onFinished, TweenFinished);
		if(!settingsMenu)
		{
			settingsMenu = FindObjectOfType<UISettingsMenu>();
		}
	}

	public IEnumerator Start()
	{
		while(!GameScreen.instance)
		{
			yield return null;
		}

		if(!GameScreen.instance.pauseMenu)
		{
			GameScreen.instance.pauseMenu = this;
		}
		if(!visible)
		{
			gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		visible = true;
		_hiding = false;
		if(GameScreen.instance)
		{
			GameScreen.instance.SetTimeScale(0f);
		}
		gameObject.SetActive(true);
		if(_tweenPosition.tweenFactor < 0.5f)
		{
			UISoundController.instance.PlayMenuShowSound();
		}
		_tweenPosition.PlayForward();
	}

	/* resume: the player goes back to the game, so the game's UI comes back and time runs again.
	Without it the menu only goes away (another screen takes over, e.g. the settings menu). */
	public void Hide(bool resume)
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

		if(resume && GameScreen.instance)
		{
			GameScreen.instance.ShowGameUI();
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

	public void Resume()
	{
		Hide(true);
	}

	public void Settings()
	{
		Hide(false);
		settingsMenu.Show();
	}

	public void TitleScreen()
	{
		SceneLoader.Load("TitleScreen");
	}

	public void LevelSelect()
	{
		SceneLoader.Load("LevelSelect");
	}
}
