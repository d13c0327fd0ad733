using System;
using System.Collections;
using UnityEngine;

// Token: 0x020004EB RID: 1259
public class SnakeBossBody : MonoBehaviour
{
	// Token: 0x06002663 RID: 9827 RVA: 0x0013A874 File Offset: 0x00138A74
	private void Start()
	{
		this._audioSource = base.GetComponent<AudioSource>();
	}

	// Token: 0x06002664 RID: 9828 RVA: 0x0013A884 File Offset: 0x00138A84
	private void OnCollisionEnter(Collision col)
	{
		if (col.transform.CompareTag("SnakeRock"))
		{
			SnakeBossRocks rocks = col.gameObject.GetComponent<SnakeBossRocks>();
			if (rocks)
			{
				rocks.BreakSnakeRocks();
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

	// Token: 0x06002665 RID: 9829 RVA: 0x0013A9B7 File Offset: 0x00138BB7
	public IEnumerator WaitHurtPlayer()
	{
		yield return new WaitForSeconds(0.25f);
		Player.instance.Hurt(1000f, DamageSource.GiantSnake);
		yield break;
	}

	// Token: 0x04002704 RID: 9988
	public SnakeBoss snakeBoss;

	// Token: 0x04002705 RID: 9989
	public AudioClip[] impactRock;

	// Token: 0x04002706 RID: 9990
	public AudioClip[] impactFence;

	// Token: 0x04002707 RID: 9991
	protected AudioSource _audioSource;
}
