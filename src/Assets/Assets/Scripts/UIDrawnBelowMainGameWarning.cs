using UnityEngine;

/* UIDrawnBelowMainGameWarning is shown on the title screen before a new game of Drawn Below while the main game's story
is not finished yet (Drawn Below follows it). The player can start Drawn Below anyway, which opens its new game menu,
or go back. */
public class UIDrawnBelowMainGameWarning : UITitleScreenDropDown
{
	private bool _continue = false;

	public override void Show()
	{
		_continue = false;
		base.Show();
	}

	public void Continue()
	{
		_continue = true;
		Hide();
	}

	public void Back()
	{
		Hide();
	}

	public override void TweenFinished()
	{
		bool hid = _hiding;
		base.TweenFinished();
		if(hid && _continue)
		{
			_continue = false;
			TitleScreenManager.instance.newGameMenu.Show(true);
		}
	}
}
