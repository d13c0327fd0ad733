/*
 * Handles collisions of the snake boss body. Tagged rocks and fences are broken with an impact
 * sound, and flame rocks are killed. A player hit during a charge takes 50 damage at once.
 * Otherwise the snake plays FastCharge, the player's movement is disabled, and 1000 damage follows
 * after 0.25 s.
 */
using System;
using System.Collections;
using UnityEngine;

public class SnakeBossBody : MonoBehaviour
{
	private void Start()
	{
		this._audioSource = base.GetComponent<AudioSource>();
	}

	private void OnCollisionEnter(Collision col)
	{
		if (col.transform.CompareTag("SnakeRock"))
		{
			SnakeBossRocks rocks = col.gameObject.GetComponent<SnakeBossRocks>();
			if (rocks)
			{
				rocks.BreakSnakeRocks();
				// Integer Random.Range excludes its upper bound, so only clip 0 or 1 is ever
				// chosen.
				this._audioSource.PlayOneShot(this.impactRock[UnityEngine.Random.Range(0, 2)]);
				return;
			}
		}
		else if (col.transform.CompareTag("SnakeFence"))
		{
			SnakeBossFence fence = col.gameObject.GetComponent<SnakeBossFence>();
			if (fence)
			{
				fence.BreakSnakeFence();
				this._audioSource.PlayOneShot(this.impactFence[UnityEngine.Random.Range(0, 2)]);
				return;
			}
		}
		else if (col.transform.CompareTag("Flamerock"))
		{
			EnemyFlameRock flameRock = col.gameObject.GetComponent<EnemyFlameRock>();
			if (flameRock)
			{
				flameRock.Die();
				return;
			}
		}
		else if (!this.snakeBoss.isDead && col.transform.CompareTag("Player") && !Player.instance.isDead)
		{
			if (this.snakeBoss.isCharge)
			{
				Player.instance.Hurt(50f, DamageSource.GiantSnake);
				return;
			}
			this.snakeBoss.animator.SetTrigger("FastCharge");
			Player.instance.DisableMovement();
			base.StartCoroutine(this.WaitHurtPlayer());
		}
	}

	public IEnumerator WaitHurtPlayer()
	{
		yield return new WaitForSeconds(0.25f);
		Player.instance.Hurt(1000f, DamageSource.GiantSnake);
		yield break;
	}

	public SnakeBoss snakeBoss;

	public AudioClip[] impactRock;

	public AudioClip[] impactFence;

	protected AudioSource _audioSource;
}
