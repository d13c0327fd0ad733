/*
 * Grows this zone's scale from zero to targetScale over scaleTime seconds with a smoothstep ease,
 * and plays a drain sound at the start. The growth starts when a "drainpond" message arrives on
 * "level4" or when the drainTrigger flag is set. While it grows, it asks Liquids for a bounds
 * refresh each time another whole second passes, and once more when it finishes.
 */
using UnityEngine;

public class PondDrainZone : MonoBehaviour {

	public bool drainTrigger;
	public Vector3 targetScale = new Vector3(78.6f, 41.8f, 41.8f);
	public float scaleTime = 3f;
	public AudioClip pondDrain;

	private float _scaleTimer;
	private bool _draining;
	private int _liquidRefreshCounter = 1;
	private AudioSource _audioSource;

	public void Start() {
		Messenger.instance.Subscribe("level4", OnMessage);
		_audioSource = GetComponent<AudioSource>();
	}

	public void Drain() {
		_scaleTimer = 0f;
		// Scale snaps to zero first, so every drain grows from nothing, even one started partway
		// through a previous drain.
		transform.localScale = Vector3.zero;
		_draining = true;
		_audioSource.PlayOneShot(pondDrain, 1f);
	}

	void Update() {
		if (drainTrigger) {
			drainTrigger = false;
			Drain();
		}
		if (_draining) {
			_scaleTimer += Time.deltaTime;
			transform.localScale = Vector3.Lerp(Vector3.zero, targetScale, Mathf.SmoothStep(0f, 1f, _scaleTimer / scaleTime));
			// gradually update liquid thickness
			if (_scaleTimer >= _liquidRefreshCounter) {
				// With scaleTime 3, refreshes fire as the timer passes 1, 2 and 3 seconds, and the
				// completion check below adds one more in the final frame.
				_liquidRefreshCounter++;
				Liquids.instance.RequestBoundsUpdate(0f, false);
			}
			// once scale reaches peak, complete draining
			if (_scaleTimer >= scaleTime) {
				Liquids.instance.RequestBoundsUpdate(0f, false);
				_draining = false;
			}
		}
	}

	private void OnMessage(Message m) {
		if (m.message == "drainpond") {
			Drain();
		}
	}

	private void OnDestroy() {
		if (Messenger.instance) {
			Messenger.instance.Unsubscribe("level4", OnMessage);
		}
	}
}
