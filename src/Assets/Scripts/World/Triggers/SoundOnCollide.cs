/*
 * Plays a random clip from its list when a collision with the target tag begins. An empty tag
 * matches every collision.
 */
using UnityEngine;

public class SoundOnCollide : MonoBehaviour
{
	public string targetTag;
	public AudioClip[] audioClips;
	public AudioSource audioSource;
	public bool skipFirst;
	public bool correctRolloff = true;

	void Start ()
	{
		if(!audioSource)
		{
			audioSource = GetComponentInChildren<AudioSource>();
		}
		audioSource.Stop();

		// Unless a custom curve is set, the sound fades linearly to silence at 35 units, with no
		// pitch shift from motion.
		if(correctRolloff && audioSource.rolloffMode != AudioRolloffMode.Custom)
		{
			audioSource.maxDistance = 35;
			audioSource.rolloffMode = AudioRolloffMode.Linear;
			audioSource.dopplerLevel = 0;
		}
	}

	void OnCollisionEnter (Collision other)
	{
		if(string.IsNullOrEmpty(targetTag) || other.gameObject.CompareTag(targetTag))
		{
			if(skipFirst)
			{
				skipFirst = false;
				return;
			}

			audioSource.PlayOneShot(audioClips[Random.Range(0, audioClips.Length)]);
		}
	}
}
