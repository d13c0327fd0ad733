/*
 * A creature base class for bushlings: each one has a side (isGood) and pairs with a bushling of
 * the opposite side as its target. Start finds the target and shares or computes a pivot point
 * between the two. Each alive frame counts down the appear animation, then wakes both bushlings
 * when the player comes near, or keeps facing updated and hands control to UpdateHasTarget or
 * UpdateNoTarget, which subclasses override. Fight state lives in attackingBushling and
 * underAttack, which the virtual StartUnderAttack, EndUnderAttack and FinishAttacking set and
 * clear, and subclasses extend them.
 */
using UnityEngine;

public class Bushling: Creature 
{
	public bool attackingBushling;
	public bool underAttack;
	public bool validTarget;
	public Bushling bushlingTarget;
	public bool isSpriteFlipped;
	public bool attackingPlayer;
	public bool isFallingBack;
	public bool isGrowing;
	public bool isIdle;
	public bool isRetreating;
	public bool isKnockdown;
	public bool isPunch;
	public bool getPunched;
	public Vector3 punchDirection;
	public Vector3 punchPoint;
	public bool firstTargetKilled;
	public bool isGood;
	public bool biggerThanTarget;
	/// <summary>
	/// Null until Start fills it; it is copied from the target when the target already has one, so
	/// a pair can share one pivot to circle.
	/// </summary>
	public Vector3? pivotPoint;
	public Vector3 fallbackPoint;
	public float playerDistance;
	public float timer;
	public bool hasAppeared;
	public bool appearing;
	public bool isGrow;

	protected float _appearCounter;
	protected float _playerLookAtRange;
	protected float _bushlingAwakeRange;
	protected float _timerShift;
	protected float _timerFlipCounter;
	protected float _timerFlipDuration;
	protected float _speedLinear;
	protected float _speedRevolving;
	protected float _xFlipTarget;
	protected float _xFlipOrigin;
	protected bool _timerFlipPending;
	protected bool _isFacingAttacker;
	protected bool _chargeBushlingTarget;
	protected Rainable _rainable;
	protected bool _moving;

	protected override void Start()
	{
		base.Start();

		_rainable = GetComponent<Rainable>();
		checkLiquids = true;
		FindNewTarget();

		// The pivot is only computed when a target was found and no pivot has been set yet.
		if (bushlingTarget && pivotPoint == null)
		{
			if (bushlingTarget.pivotPoint != null)
			{
				pivotPoint = bushlingTarget.pivotPoint.Value;
			}
			else
			{
				// The midpoint of the pair: bushlings at x=0 and x=10 get a pivot at x=5.
				pivotPoint = Vector3.Lerp(transform.position, bushlingTarget.transform.position, 0.5f);
			}

		}
		_bushlingAwakeRange = 10f;
		_timerShift = 4.35f;
		_timerFlipDuration = 2f;
	}
	protected override void UpdateAlive()
	{
		// Appear sets the counter to 1, so the bushling counts down about one second and then
		// becomes appeared. The early return also skips the liquid check while appearing.
		if (appearing)
		{
			if(_appearCounter > 0)
			{
				_appearCounter -= Time.deltaTime;
			}
			else
			{
				hasAppeared = true;
				appearing = false;
				if(isGood)
				{
					animator.SetBool("Walking", false);
				}
			}
			return;
		}
		else
		{
			// A target counts only if it is on the other side and has finished appearing.
			validTarget = (bushlingTarget && isGood != bushlingTarget.isGood && bushlingTarget.hasAppeared);

			if (Player.instance && !MainCamera.instance.inCutscene)
			{
				playerDistance = Vector3.Distance(transform.position, Player.instance.transform.position);

				if (hasAppeared)
				{
					// With no valid target, facing is recomputed once and then held for
					// _timerFlipDuration (2 s) before the next recompute. This avoids flipping
					// every frame.
					if (!attackingBushling && !underAttack && validTarget && !isRetreating && !isGrow)
					{
						SetFacing();
					}
					else if (!validTarget)
					{
						if (_timerFlipPending)
						{
							_timerFlipCounter += Time.deltaTime;

							if (_timerFlipCounter >= _timerFlipDuration)
							{
								_timerFlipPending = false;
								_timerFlipCounter = 0f;
							}
						}
						else
						{
							_timerFlipPending = true;
							SetFacing();
						}
					}
					if (validTarget)
					{
						UpdateHasTarget();
					}
					else
					{
						UpdateNoTarget();
					}
				}
				else if (!hasAppeared && !appearing)
				{
					// A sleeping bushling wakes when the player is within 10 units or when its
					// target has started appearing, and it wakes the target along with it.
					if (playerDistance <= _bushlingAwakeRange || (bushlingTarget && bushlingTarget.appearing))
					{
						Appear();
						bushlingTarget.Appear();
					}
				}
			}
			else
			{
				// During cutscenes, or with no player, the only action is to stop the Moving
				// animation once.
				if (_moving)
				{
					_moving = false;
					animator.SetBool("Moving", _moving);
				}
			}
		}

		// Reached every alive frame after appearing, including during cutscenes.
		if (checkLiquids && Liquids.instance)
		{
			Liquids.instance.CheckCollision(this);
		}
	}

	public void Appear()
	{
		_appearCounter = 1f;
		appearing = true;
		animator.SetTrigger("Appear");
	}

	virtual public void OnGrowthFinished()
	{

	}

	virtual protected void UpdateNoTarget()
	{

	}

	virtual protected void UpdateHasTarget()
	{

	}

	/// <summary>
	/// Sets the facing by the sign of localScale.x: a negative x scale means flipped. The stored
	/// _xFlipTarget is also read later by BushlingEvil while under attack.
	/// </summary>
	public void SetFacing()
	{
		// Skipped only when both this bushling and its target have isGrow set.
		if (!isGrow || !bushlingTarget.isGrow)
		{
			isSpriteFlipped = transform.localScale.x < 0;

			if (attackingPlayer || (!validTarget && isIdle && playerDistance <= _playerLookAtRange))
			{
				_xFlipOrigin = transform.position.x;
				_xFlipTarget = Player.instance.transform.position.x;

			}
			else if (validTarget && biggerThanTarget)
			{
				_xFlipOrigin = transform.position.x;
				_xFlipTarget = bushlingTarget.transform.position.x;
			}
			else
			{
				// No one to look at, so compare the last stored target x with its own x. For
				// example, a stored 5 and a current x of 3 give 3 < 5, so the bushling faces left.
				_xFlipOrigin = _xFlipTarget;
				_xFlipTarget = transform.position.x;
			}

			// Flip only when the sprite faces the wrong way: target on the left and not flipped,
			// or target on the right and flipped.
			if ((_xFlipTarget < _xFlipOrigin && !isSpriteFlipped) || (_xFlipTarget > _xFlipOrigin && isSpriteFlipped))
			{
				transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
				isSpriteFlipped = transform.localScale.x < 0;
			}
		}
	}

	/// <summary>
	/// Ends this bushling's attack and resets its timer, then ends the target's under-attack state;
	/// in BushlingEvil that override replaces the target.
	/// </summary>
	virtual public void FinishAttacking()
	{
		attackingBushling = false;
		firstTargetKilled = true;
		animator.SetBool("Attacking", false);
		timer = 0;
		_isFacingAttacker = false;
		bushlingTarget.EndUnderAttack();
	}

	virtual public void AttackBushlingTarget()
	{

	}

	/// <summary>
	/// Only good bushlings go into knockdown when attacked.
	/// </summary>
	virtual public void StartUnderAttack()
	{
		underAttack = true;
		animator.SetBool("UnderAttack", true);

		if (isGood)
		{
			isKnockdown = true;
		}
	}

	virtual public void EndUnderAttack()
	{
		underAttack = false;
		animator.SetBool("UnderAttack", false);

		if (isGood)
		{
			isKnockdown = false;
		}
		_isFacingAttacker = false;
		timer = 0;
	}

	/// <summary>
	/// Searches every Bushling in the scene and prefers the nearest opposing one that has appeared,
	/// else the nearest opposing one in any state. With no opposing bushling, the current target
	/// stays. For example, an unappeared foe at 3 and an appeared one at 8 give the one at 8.
	/// </summary>
	public void FindNewTarget()
	{
		var bushlings = FindObjectsOfType<Bushling>();
		var closestOfOpposation = default(Bushling);
		var closestAppeared = default(Bushling);
		float distance1 = 0, distance2 = 0;
		float currentDistance;

		foreach (var bushling in bushlings)
		{
			if (bushling.isGood != isGood)
			{
				currentDistance = Vector3.Distance(transform.position, bushling.transform.position);
				
				if (bushling.hasAppeared)
				{
					if (!closestAppeared || currentDistance < distance2)
					{
						closestAppeared = bushling;
						distance2 = currentDistance;
					}
				}

				if (!closestOfOpposation || currentDistance < distance1)
				{
					closestOfOpposation = bushling;
					distance1 = currentDistance;
				}
			}
		}
		if (closestAppeared)
		{
			bushlingTarget = closestAppeared;
		}
		else if (closestOfOpposation)
		{
			bushlingTarget = closestOfOpposation;
		}
	}
}
