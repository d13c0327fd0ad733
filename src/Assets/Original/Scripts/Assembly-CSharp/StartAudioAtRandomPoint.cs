/*
 * Starts the attached audio source at a random point within its clip's length.
 */
using UnityEngine;

public class StartAudioAtRandomPoint : MonoBehaviour
{
	private void Start()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		audioSource.time = Random.Range(0f, audioSource.clip.length);
	}
}
