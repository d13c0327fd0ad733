using UnityEngine;
using System.Collections;

/* UIPauseMenu is shown from the pause button (or when the game loses focus). The game stands still while it is open:
time is stopped on Show and runs again when the player resumes. It leads to the settings menu, which brings the
pause menu back when it closes, and out to the title screen or level select. */
public class UIPauseMenu : UITweenScreen
{
	public UISettingsMenu settingsMenu;

	protected override void Awake()
	{
		base.Awake();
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
		Open(true);
		SlideIn();
	}

	/* resume: the player goes back to the game, so the game's UI comes back and time runs again.
	Without it the menu only goes away (another screen takes over, e.g. the settings menu). */
	public void Hide(bool resume)
	{
		Hide();

		if(resume && GameScreen.instance)
		{
			GameScreen.instance.ShowGameUI();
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
