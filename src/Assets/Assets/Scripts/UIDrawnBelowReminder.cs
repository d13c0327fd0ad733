using UnityEngine;

/* UIDrawnBelowReminder is the title screen's reminder that the Drawn Below expansion is there, shown once after the game
has been opened a few times without visiting it. The player can go to Drawn Below's menu or close the reminder. */
public class UIDrawnBelowReminder : UITitleScreenDropDown
{
	private bool _goToDrawnBelow = false;

	public override void Show()
	{
		_goToDrawnBelow = false;
		base.Show();
	}

	public void GoToDrawnBelow()
	{
		_goToDrawnBelow = true;
		Hide();
	}

	public void Later()
	{
		Hide();
	}

	public override void TweenFinished()
	{
		bool hid = _hiding;
		base.TweenFinished();
		if(hid && _goToDrawnBelow)
		{
			_goToDrawnBelow = false;
			TitleScreenManager.instance.DrawnBelowButton();
		}
	}
}
