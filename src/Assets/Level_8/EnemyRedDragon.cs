using System.Collections;
using UnityEngine;

// The red dragons of level 8. They wait out of the scene until Level8PuzzleController
// activates them and calls Descend: each flies down from the sky to where it was placed,
// roars and starts to fight. Each one reports its death on the "dragon" channel.
public class EnemyRedDragon : EnemyMoving
{
	[Header("Red Dragon")]
	public float descendHeight = 20f;
	public float descendTime = 2f;
	public AudioClip roarSound;

	private bool _descending;

	public void Descend()
	{
		if (_descending)
		{
			return;
		}
		StartCoroutine(DescendCoroutine());
	}

	private IEnumerator DescendCoroutine()
	{
		_descending = true;
		_spawning = true;

		Vector3 landPosition = transform.position;
		Vector3 skyPosition = landPosition + Vector3.up * descendHeight;
		transform.position = skyPosition;
		if (animator)
		{
			animator.SetBool("Flying", true);
		}

		float elapsed = 0f;
		while (elapsed < descendTime)
		{
			elapsed += Time.deltaTime;
			transform.position = Vector3.Lerp(skyPosition, landPosition, Mathf.SmoothStep(0f, 1f, elapsed / descendTime));
			yield return null;
		}
		transform.position = landPosition;

		if (animator)
		{
			animator.SetBool("Flying", false);
		}
		if (_audioSource && roarSound)
		{
			_audioSource.PlayOneShot(roarSound);
		}
		if (MainCamera.instance)
		{
			MainCamera.instance.Shake(0.1f, 1f);
		}

		wanderPosition = landPosition;
		targetPosition = landPosition;
		_lastPosition = landPosition;
		_descending = false;
		_spawning = false;
	}

	public override bool Hurt(float amount = 1, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
	{
		if (_descending)
		{
			return false;
		}
		return base.Hurt(amount, damageSource, knockBack);
	}

	public override bool Die()
	{
		if (base.Die())
		{
			Messenger.instance.Publish("dragon", new Message(this, "killed"));
			return true;
		}
		return false;
	}
}
