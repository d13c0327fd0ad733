/*
 * Grows and shrinks a set of tendril transforms along their y scale, with one sound per show or
 * hide, and turns their blocking colliders on or off. Each tendril picks its own random duration,
 * but all of them finish about 1 s after the call. On hide, the colliders are removed only after
 * that animation has had time to end.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class InkTendrils : MonoBehaviour
{
	public bool startHidden;

	public Transform[] tendrils;

	public Collider[] collision;

	public bool showTrigger;

	public AudioClip show;

	public AudioClip hide;

	private AudioSource _audioSource;

	public void Awake()
	{
		_audioSource = GetComponent<AudioSource>();
		// Hidden tendrils start flattened to zero height with their collision objects off.
		if (startHidden)
		{
			foreach (Transform transform in tendrils)
			{
				transform.localScale = new Vector3(1f, 0f, 1f);
			}
			DisableCollsion();
		}
	}

	public void DisableCollsion()
	{
		foreach (Collider obj in collision)
		{
			obj.gameObject.SetActive(value: false);
		}
	}

	public void EnabledCollision()
	{
		foreach (Collider obj in collision)
		{
			obj.gameObject.SetActive(value: true);
		}
	}

	public void Show()
	{
		// Collision is on at once on show, before the tendrils have grown.
		EnabledCollision();
		_audioSource.PlayOneShot(show);
		foreach (Transform tendril in tendrils)
		{
			StartCoroutine(TendrilShow(tendril));
		}
	}

	public void Hide()
	{
		_audioSource.PlayOneShot(hide);
		StartCoroutine(TendrilHide());
	}

	public IEnumerator TendrilHide()
	{
		foreach (Transform tendril in tendrils)
		{
			StartCoroutine(TendrilHide(tendril));
		}
		yield return new WaitForSeconds(1.25f);
		// 1.25 s is past the longest 1 s tendril animation, so blockers stay until all tendrils
		// are flat.
		DisableCollsion();
	}

	private IEnumerator TendrilShow(Transform tendril)
	{
		float delay = Random.Range(0.5f, 1f);
		// The wait is 1 - delay, so a tendril with delay 0.7 waits 0.3 s and grows for 0.7 s.
		// Every tendril ends near 1 s, and Lerp clamps the final overshoot of t / delay.
		yield return new WaitForSeconds(1f - delay);
		float t = 0f;
		Vector3 flat = new Vector3(1f, 0f, 1f);
		while (t < delay)
		{
			t += Time.deltaTime;
			tendril.localScale = Vector3.Lerp(flat, Vector3.one, t / delay);
			yield return null;
		}
	}

	private IEnumerator TendrilHide(Transform tendril)
	{
		float delay = Random.Range(0.5f, 1f);
		yield return new WaitForSeconds(1f - delay);
		float t = 0f;
		Vector3 flat = new Vector3(1f, 0f, 1f);
		while (t < delay)
		{
			t += Time.deltaTime;
			tendril.localScale = Vector3.Lerp(Vector3.one, flat, t / delay);
			yield return null;
		}
	}
}
