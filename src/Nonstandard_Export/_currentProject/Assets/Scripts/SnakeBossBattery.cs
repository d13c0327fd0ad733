/*
 * Destroys the battery object a quarter second after a collider tagged "SnakeBoss" enters this
 * trigger, and disables the trigger at once so only one hit counts.
 */
using UnityEngine;

public class SnakeBossBattery : MonoBehaviour {
	public GameObject battery;
	public new Collider collider;

	private float _timeDuringDestroy = 0.25f;

	private float _timerDestroy;
	private bool _batteryDestroyed;

	private void Awake() {
		// Replaces any collider set in the inspector with this object's own collider.
		collider = GetComponent<Collider>();
	}

	private void Update() {
		if (_batteryDestroyed) {
			_timerDestroy += Time.deltaTime;
			if (_timerDestroy >= _timeDuringDestroy) {
				_timerDestroy = 0f;
				_batteryDestroyed = false;
				Destroy(battery);
			}
		}
	}

	private void OnTriggerEnter(Collider col) {
		if (col.transform.tag == "SnakeBoss") {
			_batteryDestroyed = true;
			collider.enabled = false;
		}
	}
}
