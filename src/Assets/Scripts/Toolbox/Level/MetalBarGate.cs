/*
 * Slides the gate on world y between 0 (raised) and -11.75 (lowered) at 5 units/s, playing a
 * looping clip while it moves. Raise and Lower first stop the audio and any running routine, so
 * the two motions never overlap; Start creates the audio source only if none was assigned.
 */
using UnityEngine;
using System.Collections;

public class MetalBarGate : MonoBehaviour {
	public AudioClip lower, raise;
	public AudioSource audioSource;
	
	// Use this for initialization
	public void Start () {
		if(!audioSource) {
			audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.minDistance = 30;
			audioSource.maxDistance = 100;
			audioSource.spatialBlend = 0.88f;
			audioSource.loop = true;
		}
	}

	public void Raise() {
		audioSource.Stop();
		StopAllCoroutines();
		StartCoroutine(RaiseRoutine());
	}
	
	public void Lower() {
		audioSource.Stop();
		StopAllCoroutines();
		StartCoroutine(LowerRoutine());
	}

	public IEnumerator LowerRoutine() {
		audioSource.clip = lower;
		audioSource.Play();
		// Movement stops after the first frame that passes the limit, so the gate may overshoot by
		// one step.
		while(transform.position.y > -11.75f) {
			transform.position += Vector3.down * 5 * Time.deltaTime;
			yield return null;
		}
		audioSource.Stop();
	}
	
	public IEnumerator RaiseRoutine() {
		audioSource.clip = raise;
		audioSource.Play();
		while(transform.position.y < 0) {
			transform.position += Vector3.up * 5 * Time.deltaTime;
			yield return null;
		}
		audioSource.Stop();
	}
}
