/*
 * Shows the player's own speech bubble, with text or an animation and an optional sound, while the
 * player is in this trigger and no cutscene is running.
 */
using UnityEngine;

public class PlayerSpeechTrigger : PlayerTrigger
{
	public bool showAnimation;
	public bool ignore;
	public bool ignoreShow;
	public bool ignoreHide;
	public int animationIndex;
	public string text;
	public AudioClip sound;

	private SpeechBubble _speechBubble;
	private bool _hasShown;

	public override void Start ()
	{
		base.Start();

		_speechBubble = Player.instance.speechBubble;
	}

	public override void Update ()
	{
		base.Update();

		if(!ignore && _speechBubble)
		{
			if(!CutsceneController.instance || !CutsceneController.instance.cutsceneIsActive)
			{
				if(!ignoreShow && playerIsPresent)
				{
					if(!_speechBubble.visible)
					{
						// Records that this trigger opened the bubble, so leaving only closes a
						// bubble this trigger showed and not one opened elsewhere.
						_hasShown = true;

						_speechBubble.Show();

						if(sound)
						{
							Player.instance.audioSource.PlayOneShot(sound);
						}

						if(!showAnimation && !string.IsNullOrEmpty(text))
						{
							_speechBubble.SetTextKey(text);
						}
					}

					if(showAnimation)
					{
						// Requested again each frame while the animation is hidden.
						if(!_speechBubble.currentSpeechAnimation || 
							!_speechBubble.currentSpeechAnimation.visible)
						{
							_speechBubble.ShowAnimation(animationIndex, string.Empty);
						}
					}
				}
				else if(!ignoreHide && !playerIsPresent)
				{
					if(_speechBubble.visible && _hasShown)
					{
						_speechBubble.Hide();
						_hasShown = false;
					}
				}
			}
		}
	}
}
