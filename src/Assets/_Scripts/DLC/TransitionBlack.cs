using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/* TransitionBlack is Drawn Below's full-screen black image that covers the moves between rooms. FadeToBlack and
FadeFromBlack are coroutines: the caller yields on them to wait until the screen is black (or clear again). The fade
is the image's own cross-fade, so a caller may also snap it to black directly (image.CrossFadeAlpha(1, 0, true)).
It lives in DungeonCore, which is loaded again at each move between rooms: the copy kept with the core (CoreLoader)
stays the instance, and a later copy, dropped with its core, never takes its place. */
public class TransitionBlack : MonoBehaviour
{
	public static TransitionBlack instance;

	public Image image;
	public float fadeTime = 0.5f;

	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		if(image == null)
		{
			image = GetComponent<Image>();
		}
	}

	public IEnumerator FadeToBlack()
	{
		image.CrossFadeAlpha(1f, fadeTime, true);
		yield return new WaitForSecondsRealtime(fadeTime);
	}

	public IEnumerator FadeFromBlack()
	{
		image.CrossFadeAlpha(0f, fadeTime, true);
		yield return new WaitForSecondsRealtime(fadeTime);
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
}
