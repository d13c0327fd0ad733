/*
 * Runs a boss that hides above the arena, drops onto a random free pressure plate, attacks, then
 * rises and drops again. After a drop, the boss picks Poop or ShootInkBall at random, and each
 * attack ends by starting RiseUp. RiseUp then schedules the next DropDown, which closes the loop.
 * The _risingOrLowering flag stops a rise and a drop from overlapping, and Hurt, OnIced and OnThaw
 * cut into the loop with StopAllCoroutines. Fire damage while frozen counts toward death; after
 * more than five such hits, the boss dies and DeathCoroutine plays the ending cinematic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InkSpiderBoss : Creature
{
	[Header("InkSpiderBoss")]
	public GameObject spriteObjects;
	public InkBall inkBallPrefab;
	public BossPoo bossPooPrefab;
	public PressurePlate[] pressurePlates;
	public InkTendrils inkTendrils;
	public Door finalDoor;
	public DestroyIfCompleted destroyIfCompleted;
	/// <summary>
	/// Pool of ink balls reused across shots; inactive entries are picked up again before a new one
	/// is made.
	/// </summary>
	private List<InkBall> _inkBalls = new List<InkBall>();
	private bool _risingOrLowering;
	/// <summary>
	/// Number of fire hits landed while frozen; the sixth one kills the boss whatever its health.
	/// </summary>
	private float _flamedCount;
	/// <summary>
	/// Plate position of the previous drop, so the boss does not land on the same plate twice in a
	/// row.
	/// </summary>
	private Vector3 _lastPosition;

	protected override void Update()
	{
		// While hidden above the arena the boss does no Creature updating at all.
		if (!spriteObjects.activeInHierarchy) return;

		base.Update();
	}

	public void Appear()
	{
		gameObject.SetActive(true);
		animator.Play("InkSpiderBossHidden");
		Debug.Log("Appear!");
		StartCoroutine(AppearCinematic());
	}

	public IEnumerator AppearCinematic()
	{
		MusicController.instance.QueueMusic(MusicQueue.Boss);
		MainCamera.instance.StartCinematic(transform.position, 0f, true, true, true);
		yield return new WaitForSeconds(1f);
		animator.SetTrigger("Drop");
		yield return new WaitForSeconds(2.5f);
		StartCoroutine(RiseUp());
		yield return new WaitForSeconds(1f);
		MainCamera.instance.EndCinematic();
	}

	public override bool Hurt(float amount = 1f, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
	{
		if (!spriteObjects.activeInHierarchy) return false;

		// Hits that land mid-rise or mid-drop skip the loop reset but still reach base.Hurt.
		if (!_risingOrLowering)
		{
			if (damageSource == DamageSource.Fire)
			{
				// StopAllCoroutines cancels any pending drop or attack, so the rise below restarts
				// the cycle from a clean state.
				_thawCounter = 0f;
				StopAllCoroutines();
				if (currentAction == CreatureAction.Frozen)
				{
					Debug.Log("HIT!");
					StartCoroutine(RiseUp(thrash: true));
					_flamedCount += 1f;
					if (_flamedCount > 5f)
					{
						health = 0f;
						Die();
					}
				}
				else
				{
					// Fire on an unfrozen boss only sends it back up and deals no damage.
					StartCoroutine(RiseUp());
					return false;
				}
			}
			else
			{
				StopAllCoroutines();
				// Non-fire hits send it up with a 2 s wait before the next drop instead of 1 s.
				StartCoroutine(RiseUp(thrash: false, 2f));
			}
		}
		return base.Hurt(amount, damageSource, knockBack);
	}

	private IEnumerator RiseUp(bool thrash = false, float dropDownDelay = 1f)
	{
		Debug.Log("Rise Up");
		if (_risingOrLowering)
		{
			Debug.LogWarning("InkSpiderBoss is trying to Rise Up while already dropping down or rising up");
			yield break;
		}
		_risingOrLowering = true;
		if (thrash)
		{
			animator.SetTrigger("Thrash");
			yield return new WaitForSeconds(0.75f);
		}
		// The collider is turned off before the rise animation, so the boss can't be hit while
		// leaving.
		collider.enabled = false;
		animator.SetTrigger("Rise");
		yield return new WaitForSeconds(0.5f);
		spriteObjects.SetActive(value: false);
		// The flag clears once the sprites are hidden, so the drop-down delay itself doesn't count
		// as rising.
		_risingOrLowering = false;
		yield return new WaitForSeconds(dropDownDelay);
		if (health > 0 || _flamedCount < 6f)  StartCoroutine(DropDown(PickPosition()));
	}

	private Vector3 PickPosition()
	{
		List<Vector3> list = new List<Vector3>();
		foreach (PressurePlate pressurePlate in pressurePlates)
		{
			// A plate is a candidate only if it is unactivated, not the last landing spot, and not
			// under fire. For example, with four plates where one is activated, one was last used
			// and one has fire, only one is left.
			if (!pressurePlate.activated && !(pressurePlate.transform.position == _lastPosition))
			{
				// Casts from 20 units above the plate straight down for 20 units, including
				// triggers, so fire trigger volumes are hit.
				if (Physics.Raycast(pressurePlate.transform.position + Vector3.up * 20f, Vector3.down, out var hitInfo, 20f, LayerMaskConstants.Default, QueryTriggerInteraction.Collide))
				{
					DamageCreatureTrigger fireTrigger = hitInfo.collider.gameObject.GetComponent<DamageCreatureTrigger>();
					if (fireTrigger)
					{
						Debug.Log("Rejecting position thanks to fire. Thanks fire!");
						continue;
					}
				}
				list.Add(pressurePlate.transform.position);
			}
		}
		// With no candidates the boss lands on its previous spot again.
		if (list.Count == 0) return _lastPosition;
		_lastPosition = list[UnityEngine.Random.Range(0, list.Count)];
		return _lastPosition;
	}

	private IEnumerator DropDown(Vector3 position, float delay = 1f)
	{
		if (_risingOrLowering)
		{
			Debug.LogWarning("InkSpiderBoss is trying to Drop Down while already dropping down or rising up");
			yield break;
		}
		_risingOrLowering = true;
		// Drops always start from height 10 regardless of the plate height.
		position.y = 10f;
		transform.position = position;
		spriteObjects.SetActive(value: true);
		yield return new WaitForSeconds(0.66f);
		// The collider comes back only after the 0.66 s landing time.
		collider.enabled = true;
		_risingOrLowering = false;
		yield return new WaitForSeconds(1f);
		if (UnityEngine.Random.value > 0.5f)
		{
			StartCoroutine(Poop());
		}
		else
		{
			StartCoroutine(ShootInkBall());
		}
	}

	public IEnumerator ShootInkBall()
	{
		animator.SetTrigger("Shoot");
		InkBall inkBall = null;
		for (int i = 0; i < _inkBalls.Count; i++)
		{
			if (!_inkBalls[i].gameObject.activeInHierarchy)
			{
				inkBall = _inkBalls[i];
				break;
			}
		}
		if (!inkBall)
		{
			inkBall = Instantiate(inkBallPrefab);
			_inkBalls.Add(inkBall);
		}
		Vector3 target = Player.instance.transform.position;
		// The target is flattened to the ground while the boss sits at height 10, so the shot aims
		// downward. For example, boss (0,10,0) and player (3,y,4) give direction (3,-10,4)
		// normalized.
		target.y = 0f;
		Vector3 normalized = (target - transform.position).normalized;
		inkBall.spawnTime = 0.25f;
		inkBall.Shoot(transform.position, normalized);
		yield return new WaitForSeconds(2f);
		StartCoroutine(RiseUp());
	}

	private IEnumerator Poop()
	{
		animator.SetTrigger("Poop");
		yield return new WaitForSeconds(0.666f);
		Vector3 position = transform.position;
		// The dropping sits at height 5, nudged 0.5 along z from the boss.
		position.y = 5f;
		position.z += 0.5f;
		Instantiate(bossPooPrefab, position, Quaternion.identity);
		yield return new WaitForSeconds(2f);
		StartCoroutine(RiseUp());
	}

	public override void OnIced()
	{
		// Freezing is ignored mid-rise or mid-drop; otherwise the current attack or drop is
		// cancelled and the boss stays put while frozen.
		if (!_risingOrLowering)
		{
			StopAllCoroutines();
			base.OnIced();
			// Pins the ice cube's local z to -1 when it isn't already there.
			if (_iceCube && _iceCube.transform.localPosition.z != -1f)
			{
				Vector3 localPosition = _iceCube.transform.localPosition;
				localPosition.z = -1f;
				_iceCube.transform.localPosition = localPosition;
			}
		}
	}

	protected override void OnThaw()
	{
		base.OnThaw();
		// Thawing restarts the loop by rising, unless a rise or drop is already running.
		if (!_risingOrLowering)
		{
			Debug.Log("Rising OnThaw");
			StartCoroutine(RiseUp());
		}
	}

	public override bool Die()
	{
		StartCoroutine(DeathCoroutine());
		return base.Die();
	}

	/// <summary>
	/// Marks the fight complete first. It then fades out the boss music, retracts the tendrils,
	/// pans the camera to the final door, opens it and ends the cinematic, each step spaced by
	/// fixed waits.
	/// </summary>
	private IEnumerator DeathCoroutine()
	{
		destroyIfCompleted.Complete();
		yield return new WaitForSeconds(2f);
		MusicController.instance.DequeueMusic(MusicQueue.Boss);
		yield return new WaitForSeconds(1f);
		inkTendrils.Hide();
		yield return new WaitForSeconds(1f);
		MainCamera.instance.StartCinematic(finalDoor.transform.position, 0f, true, true, true);
		yield return new WaitForSeconds(2f);
		finalDoor.Open();
		yield return new WaitForSeconds(2f);
		MainCamera.instance.EndCinematic();
	}
}
