/*
 * Plays a white flash on a UISprite. A "Flash" message from Messenger, or a direct Flash call,
 * activates the object and starts a coroutine. The coroutine fades alpha from 0 to 1, holds, fades
 * back to 0, then deactivates the object again.
 */
using UnityEngine;
using System.Collections;

public class UIWhiteFlash : MonoBehaviour {
	private UISprite _spite = null;
	private UIPlaySound _sound = null;

	public float fadeInTime = 1.0f;
	public float whiteTime = 1.0f;
	public float fadeOutTime = 1.0f;


	/// <summary>
	/// Subscribes in Awake because Start deactivates the object; the subscription persists so a
	/// later message can reactivate it.
	/// </summary>
	void Awake () {
		_spite = GetComponent<UISprite> ();
		_sound = GetComponent<UIPlaySound> ();
		Messenger.instance.Subscribe ("Flash", OnFlashMessage);
	}

	void Start () {
		gameObject.SetActive (false);
	}

	public void Flash () {
		// The object must be active before StartCoroutine, since Unity cannot start coroutines on
		// an inactive object.
		gameObject.SetActive (true);
		StartCoroutine (FlashSequence ());
	}

	private void OnFlashMessage (Message message) {
		Flash ();
	}

	private IEnumerator FlashSequence () {
		_spite.alpha = 0.0f;
		_sound.Play();
		float t = 0.0f;
		while (t < fadeInTime) {
			// Uses unscaled time so the flash still advances when Time.timeScale is 0. A fade time
			// of 0 skips its loop, so there is no division by zero.
			t += Time.unscaledDeltaTime;
			_spite.alpha = t / fadeInTime;
			yield return null;
		}
		_spite.alpha = 1.0f;
		t = 0.0f;
		while (t < whiteTime) {
			t += Time.unscaledDeltaTime;
			yield return null;
		}

		// Counting down drives alpha from 1 to 0; it may dip below 0 on the last frame before
		// being pinned to exactly 0.
		t = fadeOutTime;
		while (t > 0.0f) {
			t -= Time.unscaledDeltaTime;
			_spite.alpha = t / fadeOutTime;
			yield return null;
		}
		_spite.alpha = 0.0f;
		gameObject.SetActive (false);
	}

	void OnDestroy () {
		// Messenger.instance may already be gone during teardown, hence the check before
		// unsubscribing.
		if (Messenger.instance) {
			Messenger.instance.Unsubscribe ("Flash", OnFlashMessage);
		}
	}
}
