/*
 * The evil bushling's behaviour: it circles the shared pivot, chases and damages the player in
 * range when it is bigger than its target, and walks back home once it is far from the pivot. It
 * fights good bushlings that touch it. All timers advance by Time.deltaTime inside
 * UpdateHasTarget, so they pause while there is no valid target or during cutscenes. Hurt makes
 * the target attack and starts this bushling's under-attack phase. When that phase ends,
 * EndUnderAttack replaces this object with a good bushling.
 */
using UnityEngine;

public class BushlingEvil : Bushling
{
	private bool _isAttackStopped;
	private bool _flexed;
	private float _playerAgroRange;
	private float _fallbackDistance;
	private float _timerAttackPlayer;
	private float _timerPunch;
	private float _timerKnockback;
	private float _timerAttackStopped = 1f;
	private float _timerAttackFlexed = 2.5f;
	private float _timerAttackPursuit = 6f;
	private float _timeToDamagePlayer = 0.3f;
	private float _timeDuringAttackPlayer = 1f;
	private float _timeDuringPunch = 1.25f;
	private float _timeDuringKnockback = 0.25f;

	public Rigidbody prefabGoodBushling;
	public PlayerTrigger damageTrigger;
	public bool colorBuddyIntimidator;

	protected override void Start()
	{
		// Degrees per second around the pivot; the sign is combined with dir further below.
		_speedRevolving = -50f;
		_playerAgroRange = 15f;

		base.Start();

		// Home position that the bushling returns to after a chase.
		fallbackPoint = transform.position;
	}

	protected override void UpdateHasTarget()
	{
		// Punch and knockback run before the growing check, so they keep moving even while the
		// target grows.
		if (isPunch)
		{
			UpdateTimerPunch();
		}
		if (getPunched)
		{
			UpdateTimerKnockback();
		}
		if (bushlingTarget.isGrowing)
		{
			return;
		}

		// Size is compared on the y scale here, but OnCollisionEnter compares the z scale.
		biggerThanTarget = transform.localScale.y > bushlingTarget.transform.localScale.y;

		//In Fighting mode
		if (underAttack)
		{
			timer += Time.deltaTime;

			// Turns toward the _xFlipTarget stored by the last SetFacing, at most once per
			// under-attack phase.
			if (!_isFacingAttacker)
			{
				if (_xFlipTarget < transform.position.x && !isSpriteFlipped)
				{
					_isFacingAttacker = true;
					isSpriteFlipped = true;
					transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
				else if (_xFlipTarget > transform.position.x && isSpriteFlipped)
				{
					_isFacingAttacker = true;
					isSpriteFlipped = false;
					transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				}
			}
			// After 4.35 s the bushling turns good through the EndUnderAttack override.
			if (timer >= _timerShift)
			{
				EndUnderAttack();
			}
			return;
		}
		else if (attackingBushling)
		{
			timer += Time.deltaTime;

			// The attack plays out in stages: the attack animation stops at 1 s, a flex plays at
			// 2.5 s, and the attack ends at 6 s. Being an else-if chain, each stage fires in a
			// separate frame.
			if (timer >= _timerAttackStopped && !_isAttackStopped)
			{
				_isAttackStopped = true;
				animator.SetBool("Attacking", false);
			}
			else if (timer >= _timerAttackFlexed && !_flexed)
			{
				_flexed = true;
				animator.SetTrigger("Flex");
			}
			else if (timer >= _timerAttackPursuit)
			{
				attackingBushling = false;
				_timerAttackPlayer = 0f;
				timer = 0;
			}
			return;
		}
		else if (playerDistance <= _playerAgroRange)
		{
			if (!attackingPlayer && !underAttack && biggerThanTarget)
			{
				// Home is recorded only when not already retreating, so a chase that interrupts a
				// retreat keeps the first home.
				if (!isFallingBack)
				{
					fallbackPoint = transform.position;
				}
				attackingPlayer = true;
				isFallingBack = false;
				_moving = true;
				animator.SetBool("Moving", _moving);
				_speedLinear = 6f;
			}
		}
		else
		{
			// Leaving aggro range ends the chase only once the bushling is 30 or more units from
			// the pivot.
			if (attackingPlayer && Vector3.Distance(pivotPoint.Value, transform.position) >= 30f)
			{
				attackingPlayer = false;
				animator.SetBool("Attacking", false);
				isFallingBack = true;
				_speedLinear = 9f;
			}

		}

		if (attackingPlayer)
		{
			if (!_moving)
			{
				_moving = true;
				animator.SetBool("Moving", _moving);
			}
			// Chases at _speedLinear, 6 units per second once set by the aggro branch.
			transform.position = Vector3.MoveTowards(transform.position, Player.instance.transform.position, _speedLinear * Time.deltaTime);
			UpdateTimerAttackPlayer();
		}
		else if (isFallingBack)
		{
			if (!_moving)
			{
				_moving = true;
				animator.SetBool("Moving", _moving);
			}
			transform.position = Vector3.MoveTowards(transform.position, fallbackPoint, 5f * Time.deltaTime);
			_fallbackDistance = Vector3.Distance(transform.position, fallbackPoint);
			// The retreat ends within 0.05 units of home.
			if (_fallbackDistance >= 0f && _fallbackDistance < 0.05)
			{
				isFallingBack = false;
			}
		}
		else
		{
			int dir;

			// For an evil bushling dir starts at -1 and flips to 1 when it is not bigger. With
			// _speedRevolving -50, a bigger evil bushling turns at +50 degrees per second and a
			// smaller one at -50.
			dir = isGood ? 1 : -1;

			if (isGood == biggerThanTarget)
			{
				dir *= -1;
			}


			if (!_moving)
			{
				_moving = true;
				animator.SetBool("Moving", _moving);
			}
			transform.RotateAround(pivotPoint.Value, Vector3.up, _speedRevolving * dir * Time.deltaTime);
			// RotateAround also turns the object, so its own rotation is reset to keep only the
			// orbit.
			transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Does not call the base method: it publishes a "killed" message when flagged, spawns the good
	/// prefab at the same pose, converts it with FromEvil and destroys this object.
	/// </summary>
	public override void EndUnderAttack()
	{
		if (colorBuddyIntimidator)
		{
			Messenger.instance.Publish("bushlingevil", new Message(this, "killed"));
		}

		var newBushling = Instantiate(prefabGoodBushling, transform.position, transform.rotation) as Rigidbody;
		BushlingGood newBushlingInstance = newBushling.GetComponent<BushlingGood>();
		newBushlingInstance.FromEvil();

		Destroy(gameObject, 0f);
	}

	/// <summary>
	/// A punch lasts 1.25 s and then hands over to the knockback.
	/// </summary>
	public void UpdateTimerPunch()
	{
		_timerPunch += Time.deltaTime;

		if (_timerPunch >= _timeDuringPunch)
		{
			isPunch = false;
			_timerPunch = 0f;
			getPunched = true;
		}
	}

	public void UpdateTimerKnockback()
	{
		// Pushes at 20 units per second for 0.25 s; a unit-length punchDirection moves about 5
		// units.
		transform.position += punchDirection * (20f * Time.deltaTime);
		_timerKnockback += Time.deltaTime;

		if (_timerKnockback >= _timeDuringKnockback)
		{
			getPunched = false;
			_timerKnockback = 0f;
		}
	}

	/// <summary>
	/// The amount and knockBack are ignored and the method always returns true. Any hit makes the
	/// target attack and puts this bushling under attack. The slash effect is mirrored at random.
	/// </summary>
	public override bool Hurt(float amount = 1, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
	{
		if (bushlingTarget)
		{
			bushlingTarget.AttackBushlingTarget();
		}
		StartUnderAttack();
		if (damageSource == DamageSource.Sword)
		{
			FXManager.instance.Show(FXType.Slash, transform.position, 3f,(UnityEngine.Random.value > 0.5f));
		}
		return true;
	}
	public override void OnGrowthFinished()
	{
		// Slows the orbit, for example from -50 to -15; AttackBushlingTarget sets it back to -50.
		_speedRevolving += 35f;

		if (animator)
		{
			animator.SetBool("Attacking", false);
		}
	}
	public override void AttackBushlingTarget()
	{
		attackingBushling = true;
		_flexed = false;
		_isAttackStopped = false;
		timer = 0f;

		_moving = false;
		animator.SetBool("Moving", _moving);
		animator.SetBool("Attacking", true);
		animator.SetTrigger("Attack");

		_speedRevolving = -50f;
	}

	public void UpdateTimerAttackPlayer()
	{
		// In each 1 s cycle, from 0.3 s on, the player takes 0.25 damage on every frame that the
		// trigger reports the player present.
		_timerAttackPlayer += Time.deltaTime;

		if (_timerAttackPlayer >= _timeToDamagePlayer && damageTrigger.playerIsPresent)
		{
			Player.instance.Hurt(0.25f, DamageSource.Generic);
		}

		if (_timerAttackPlayer >= _timeDuringAttackPlayer)
		{
			_timerAttackPlayer = 0;
		}
	}

	void OnCollisionEnter(Collision col)
	{
		// Contacts are ignored during a bushling fight. Touching the player only plays the attack
		// animation.
		if (attackingBushling)
		{
			return;
		}

		if (col.gameObject.transform.tag == "Player")
		{
			animator.SetTrigger("Attack");
		}
		else if (!attackingPlayer)
		{
			var bushling = col.gameObject.GetComponent<Bushling>();
			// Attacks only a good bushling that has appeared, is not growing, is not already under
			// attack, and has a smaller z scale.
			if (bushling && bushling.isGood && bushling.hasAppeared && !bushling.isGrowing && !bushling.underAttack)
			{
				var scale = transform.localScale;
				if (scale.z > bushling.transform.localScale.z)
				{
					AttackBushlingTarget();
					bushling.StartUnderAttack();
				}
			}
		}
	}
}
