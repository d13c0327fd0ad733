using UnityEngine;

// Sits beside a creature's Animator: audioSource is the source its animation sounds play through, so the creature can
// silence them (e.g. when frozen). Uses the AudioSource on this object, adding one when there is none.
public class AnimatorAudio : MonoBehaviour {
	public AudioSource audioSource;

	void Awake() {
		if (!audioSource) {
			audioSource = GetComponent<AudioSource>();
		}
		if (!audioSource) {
			audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
		}
	}
}
