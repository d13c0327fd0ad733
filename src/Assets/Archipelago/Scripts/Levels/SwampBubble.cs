/*
 * Deactivates the bubble lifetime seconds after each time it is enabled, so a reused bubble gets a
 * fresh lifetime.
 */
using UnityEngine;
using System.Collections;

public class SwampBubble : MonoBehaviour {
	
	public float lifetime = 2f;

	void OnEnable() {
		StartCoroutine(Disable());
	}

	IEnumerator Disable() {
		yield return new WaitForSeconds(lifetime);
		gameObject.SetActive(false);
	}
}
