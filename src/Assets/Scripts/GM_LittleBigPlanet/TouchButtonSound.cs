/*
 * On click, plays the attached audio and activates the enable object, then a coroutine deactivates
 * it half a second later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class TouchButtonSound : MonoBehaviour
{
	public GameObject enable;

	public virtual void OnMouseDown()
	{
		GetComponent<AudioSource>().Play();
		enable.SetActive(true);
		StartCoroutine("Stop");
	}

	IEnumerator Stop()
	{
		yield return new WaitForSeconds(0.5f);
		enable.SetActive(false);
	}
}
