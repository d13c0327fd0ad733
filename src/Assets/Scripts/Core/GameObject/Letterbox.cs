using UnityEngine;
using System.Collections;

/* Letterbox holds the cinematic bars that slide in over the top and bottom of the screen during cutscenes, and the
black cover that cutscenes fade to and from. A level that opens on a cutscene starts with the bars shown and the
game's UI hidden (startHidden off); the UI then comes back when that first cinematic ends. */
public class Letterbox : MonoBehaviour
{
	public static Letterbox instance;

	public bool startHidden = true;
	public TweenPosition topBar;
	public TweenPosition bottomBar;
	public UIWidget black;
	public float fadeTime = 1f;
	public bool visible = false;

	private bool _gameUIStartedHidden = false;
	private int _fade = 0;

	void Awake()
	{
		instance = this;
		visible = !startHidden;
		_gameUIStartedHidden = !startHidden;
		SetBar(topBar, visible);
		SetBar(bottomBar, visible);
	}

	private static void SetBar(TweenPosition bar, bool shown)
	{
		if(bar == null)
		{
			return;
		}
		if(shown)
		{
			bar.tweenFactor = 1f;
			bar.PlayForward();
		}
		else
		{
			bar.tweenFactor = 0f;
			bar.enabled = false;
		}
	}

	/* hideUI: the game's UI goes away while the bars are shown. */
	public void Show(bool hideUI)
	{
		visible = true;
		if(topBar != null) topBar.PlayForward();
		if(bottomBar != null) bottomBar.PlayForward();
		if(hideUI && GameScreen.instance)
		{
			GameScreen.instance.HideGameUI();
		}
	}

	/* handleUI: the game's UI comes back with the bars gone. */
	public void Hide(bool handleUI)
	{
		visible = false;
		if(topBar != null) topBar.PlayReverse();
		if(bottomBar != null) bottomBar.PlayReverse();
		if(handleUI && GameScreen.instance)
		{
			if(_gameUIStartedHidden)
			{
				_gameUIStartedHidden = false;
				GameScreen.instance.EnableUI();
			}
			GameScreen.instance.ShowGameUI();
		}
	}

	public void FadeToBlack()
	{
		StartCoroutine(Fade(1f));
	}

	public void FadeFromBlack()
	{
		StartCoroutine(Fade(0f));
	}

	private IEnumerator Fade(float target)
	{
		int fade = ++_fade;
		if(black == null)
		{
			yield break;
		}
		black.gameObject.SetActive(true);
		float start = black.alpha;
		float t = 0f;
		while(t < fadeTime)
		{
			t += Time.unscaledDeltaTime;
			if(fade != _fade)
			{
				yield break;
			}
			black.alpha = Mathf.Lerp(start, target, t / fadeTime);
			yield return null;
		}
		if(fade == _fade)
		{
			black.alpha = target;
			if(target == 0f)
			{
				black.gameObject.SetActive(false);
			}
		}
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
