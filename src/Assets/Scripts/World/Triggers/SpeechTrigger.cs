/*
 * Opens a speech bubble while the player stands in the trigger and closes it when they leave. It
 * can also play a sound, change queued music and pick random idle text. With requireRetrigger, the
 * bubble opens once per visit, because the wait flag set on show is cleared only while the player
 * is absent. For animated bubbles, the bubble closes after its animation has appeared and then
 * gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeechTrigger : PlayerTrigger
{
	public bool showAnimation;
	public bool useIdleText;
	public bool ignore;
	public bool ignoreShow;
	public bool ignoreHide;
	public bool requireRetrigger;
	public int animationIndex;
	public MusicQueue stopMusicEnter;
	public MusicQueue stopMusicExit;
	public MusicQueue playMusicEnter;
	public MusicQueue playMusicExit;
	public AudioClip soundOnShow;
	public List<string> idleText = new List<string>();
	public SpeechBubble speechBubble;

	private bool _waitForRetrigger;
	private bool _speechAnimAppeared;
	private AudioSource _audioSource;

	public override void Start ()
	{
		base.Start();

		// Without an assigned bubble, the first SpeechBubble under the parent is used.
		if(!speechBubble && transform.parent)
		{
			speechBubble = transform.parent.GetComponentInChildren<SpeechBubble>();
		}

		if(!speechBubble)
		{
			Debug.LogError("SpeechTrigger has no SpeechBubble referenced");
		}

		_audioSource = GetComponentInParent<AudioSource>();

		if(!_audioSource)
		{
			_audioSource = GetComponentInChildren<AudioSource>();
		}
	}

	public override void Update ()
	{
		base.Update();

		// A static flag on Player swaps in one fixed idle line a single time and is then cleared.
		if(Player.jorge)
		{
			useIdleText = true;
			idleText.Clear();
			idleText.Add("JORGE HAS BEEN EXPECTING YOU");

			Player.jorge = false;
		}

		if(!ignore && speechBubble)
		{
			if(!CutsceneController.instance || !CutsceneController.instance.cutsceneIsActive)
			{
				if(showAnimation && speechBubble.visible)
				{
					if(speechBubble.currentSpeechAnimation)
					{
						if(speechBubble.currentSpeechAnimation.visible && !_speechAnimAppeared)
						{
							_speechAnimAppeared = true;
						}

						// Closes only after the animation was seen visible and has since hidden,
						// and only while waiting for a retrigger.
						if(_speechAnimAppeared && _waitForRetrigger && !ignoreHide && !speechBubble.currentSpeechAnimation.visible)
						{
							Hide();
						}
					}
				}

				if(!ignoreShow && playerIsPresent && !_waitForRetrigger)
				{
					if(!speechBubble.visible)
					{
						speechBubble.Show();

						if(soundOnShow && _audioSource)
						{
							_audioSource.PlayOneShot(soundOnShow);
						}

						if(playMusicEnter != MusicQueue.Off)
						{
							MusicController.instance.QueueMusic(playMusicEnter);
						}

						if(stopMusicEnter != MusicQueue.Off)
						{
							MusicController.instance.DequeueMusic(stopMusicEnter);
						}

						if(requireRetrigger)
						{
							_waitForRetrigger = true;
						}

						if(!showAnimation && useIdleText && idleText.Count > 0)
						{
							// Integer Random.Range excludes the max, so any idle key can be
							// picked: with 3 keys the index runs from 0 to 2.
							speechBubble.SetTextKey(idleText[Random.Range(0, idleText.Count)]);
						}
					}

					// Requested each frame while the animation is not showing, as long as no
					// retrigger is pending.
					if(showAnimation && (!speechBubble.currentSpeechAnimation || 
						!speechBubble.currentSpeechAnimation.visible))
					{
						speechBubble.ShowAnimation(animationIndex, string.Empty);
					}
				}
				else if(!ignoreHide && !playerIsPresent)
				{
					_waitForRetrigger = false;

					if(speechBubble.visible)
					{
						Hide();
					}
				}
			}
		}
	}

	public void Hide ()
	{
		_speechAnimAppeared = false;
		speechBubble.Hide();

		if(playMusicExit != MusicQueue.Off)
		{
			MusicController.instance.QueueMusic(playMusicExit);
		}

		if(stopMusicExit != MusicQueue.Off)
		{
			MusicController.instance.DequeueMusic(stopMusicExit);
		}
	}

	public void ToggleOff (bool hide = true)
	{
		if(hide && speechBubble)
		{
			_waitForRetrigger = false;

			if(speechBubble.visible)
			{
				_speechAnimAppeared = false;
				speechBubble.Hide();
			}
		}

		// Disabling the component stops Update, so the bubble stays as this method left it.
		enabled = false;
		playerIsPresent = false;
	}
}
