using UnityEngine;

public class StartAudioAtRandomPoint : MonoBehaviour
{
	private void Start()
	{
		AudioSource component = GetComponent<AudioSource>();
		component.time = Random.Range(0f, component.clip.length);
	}
}
