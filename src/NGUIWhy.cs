using UnityEngine;
using System.Collections;

/* NGUIWhy keeps NGUI from taking clicks while the platform's sign-in dialog is up: a purchase asked for before the
player signed in starts the sign-in, and the blocker (a spinner over the UI) stays until the player has signed in,
declined, or the wait runs out. */
public class NGUIWhy : MonoBehaviour
{
	public static NGUIWhy instance;

	public GameObject blocker;
	public float timeout = 30f;

	void Awake()
	{
		instance = this;
		if(blocker != null)
		{
			blocker.SetActive(false);
		}
	}

	public void WaitForLogin()
	{
		StartCoroutine(WaitForLoginRoutine());
	}

	private IEnumerator WaitForLoginRoutine()
	{
		if(blocker != null)
		{
			blocker.SetActive(true);
		}
		float waited = 0f;
		while(!AchievementService.instance.isLoggedIn && !AchievementService.instance.declinedSignIn && waited < timeout)
		{
			waited += Time.unscaledDeltaTime;
			yield return null;
		}
		if(blocker != null)
		{
			blocker.SetActive(false);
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
