/*
 * Drives a friendly bushling's per-frame behaviour: it grows once rain reaches it, circles or
 * charges an evil target, is knocked down, slid back and kicked up when hit, and wanders with idle
 * animations once no appeared target remains. UpdateAlive handles growth and retreat before
 * calling the base class, while the overridden UpdateHasTarget and UpdateNoTarget hooks pick among
 * staring, charging and happy wandering. One inherited timer field is shared by the attack hold,
 * the under-attack sequence and the wander cycle, and each phase resets it when it hands over.
 * StartUnderAttack must run before UpdateUnderAttack, because it computes the knockback, kickup
 * and retreat points that the update moves toward.
 */
using UnityEngine;

public class BushlingGood : Bushling
{
	private const int Confident = 1;
	private const int Happy = 2;

	/// <summary>
	/// Scratch reference reassigned on each pass of the ShareBushlingTarget loop.
	/// </summary>
	private BushlingGood _thisBushling;

	public bool isKnockback;
	public bool sharingBushlingTarget;

	protected float _knockbackDistance;

	private Vector3 _kickupPoint;
	private Vector3 _knockbackPoint;
	private Vector3 _kickupEnd;

	private float _kickupDistance;

	private bool _transforming;
	/// <summary>
	/// Growth lasts _growTime seconds of frames, and each frame the scale lerps a fixed 20% of the
	/// remaining gap toward the maximum, so scale 1.0 heading to 1.25 becomes 1.05 on the first
	/// frame.
	/// </summary>
	private float _growTime = 0.5f;
	private float _growCounter;
	private float _growRate = 0.2f;
	private bool _hasBeenRained;
	private float _bushlingScaleMax;
	private float _bushlingScaleStart;

	private float _distanceWanderPrevious;

	private Vector3 _originalPosition;
	private Vector3 _wanderTarget;
	private Vector3 _retreatPoint;

	private float _distanceRetreat;
	public float _distanceWander;

	private float _timerAttackDelay;
	private float _timerKickup;
	private float _timerKO;
	private float _timerWander;

	private bool _waitForIdle;
	private bool _waitForHelp;
	private bool _happyState;
	
	private int _idleAction;
	private float _idleActionTime;

	private bool _isKickup;
	private bool _isAttackDelayed;

	private bool _isGrowStart;
	private bool _skipIdleMove;

	public AudioClip soundGrow;

	private float _timerGrow;
	private float _timeDuringGrow = 2f;

	protected override void Start()
	{
		_speedLinear = 6f;
		_speedRevolving = 30f;
		_playerLookAtRange = 30f;

		base.Start();

		// Threshold used during growth to end an ongoing attack; a starting z scale of 0.9 gives
		// 1.15.
		_bushlingScaleStart = transform.localScale.z + 0.25f;
		_bushlingScaleMax = 1.25f;

		_originalPosition = transform.position;
		_wanderTarget = _originalPosition;

		_timerAttackDelay = 0f;
		_timerKickup = 2.5f;
		_timerKO = 4f;
	}

	protected override void UpdateAlive()
	{		
		// Latched so that the rain-triggered growth and its "grow" message happen at most once per
		// bushling.
		if (!_hasBeenRained && _rainable.hasBeenRained)
		{
			_hasBeenRained = true;
			_growCounter = _growTime;
			_transforming = true;
			Messenger.instance.Publish("bushling", new Message(this, "grow"));
		}

		#region Retreating
		if (isRetreating)
		{
			_distanceRetreat = Vector3.Distance(transform.position, _retreatPoint);
			// Retreat ends once within 0.5 units of _retreatPoint, which StartUnderAttack
			// computes.
			if (_distanceRetreat >= 0.5f)
			{
				transform.position = Vector3.MoveTowards(transform.position, _retreatPoint, _speedLinear * Time.deltaTime);
			}
			else
			{
				isRetreating = false;
			}
		}	
		#endregion

		#region Transform
		if (_transforming && _growCounter > 0)
		{
			_growCounter -= Time.deltaTime;

			var bushlingTargetScale = new Vector3(_bushlingScaleMax, _bushlingScaleMax, 1);

			// The first growth frame starts the animation and sound; _isGrowStart is never
			// cleared, so this runs once.
			if (!_isGrowStart)
			{
				_isGrowStart = true;
				isGrowing = true;
				isGrow = true;
				animator.SetBool("Growing", true);
				_audioSource.PlayOneShot(soundGrow);
			}

			var bushlingCurrentScale = transform.localScale;
			// A negative x scale means the sprite is mirrored, so the target keeps that sign and
			// the lerp does not flip the sprite back.
			if (bushlingCurrentScale.x < 0)
			{
				bushlingTargetScale.x = bushlingTargetScale.x*(-1);
			}

			this.transform.localScale = Vector3.Lerp(transform.localScale, bushlingTargetScale, _growRate);

			// Within this class isGrowing is cleared by UpdateTimerGrow and OnGrowthFinished, so
			// this check only passes if growth finished while _growCounter was still positive.
			if (!isGrowing)
			{
				if (transform.localScale.x > _bushlingScaleStart)
				{
					if (underAttack)
					{
						EndUnderAttack();
					}
				}
			}
		}
		#endregion

		base.UpdateAlive();

		// && binds tighter than ||, so this reads (hasAppeared && !validTarget && _happyState) ||
		// isIdle: wandering also continues whenever an idle action is playing.
		if (hasAppeared && validTarget == false && _happyState || isIdle)
		{
			animator.SetBool("Growing", false);
			UpdateWander();
		}
	}

	protected override void UpdateHasTarget()
	{
		#region Grow
		// While isGrow is set, only the grow timer advances and all targeting waits until
		// UpdateTimerGrow clears it.
		if (isGrow)
		{
			UpdateTimerGrow();
		}
		#endregion

		else if (!_transforming)
		{
			#region Resume Stare
			if (!isIdle)
			{
				#region Compare Scale
				biggerThanTarget = transform.localScale.y > bushlingTarget.transform.localScale.y;			
				#endregion

				#region Attacking Target
				// The attack pose holds until the target stops being under attack or either
				// bushling's timer reaches _timerShift; the return skips all movement below for
				// that frame.
				if (attackingBushling)
				{
					_moving = false;
					animator.SetBool("Moving", _moving);

					timer += Time.deltaTime;
					if (!bushlingTarget.underAttack || timer >= _timerShift || bushlingTarget.timer >= _timerShift)
					{
						timer = 0;

						attackingBushling = false;
						animator.SetBool("Attacking", false);
					}
					return;
				}
				#endregion
				else if (underAttack)
				{
					UpdateUnderAttack();
					return;
				}
				else
				{
					if (_isKickup && underAttack)
					{
						animator.SetTrigger("Kickup");
					}

					if (!hasAppeared && !appearing)
					{
						Appear();
					}

					if (_happyState)
					{
						_happyState = false;
						animator.SetLayerWeight(2, 0);
					}

					#region Confident State
					// Before the first kill the bushling only charges when it is bigger, and it
					// waits (LeafPoop) while the target is falling back, attacking the player or
					// frozen.
					if (!firstTargetKilled)
					{
						#region Ready to Attack Target - Confident State
						if (biggerThanTarget && !_chargeBushlingTarget)
						{
							_chargeBushlingTarget = true;
						}
						#endregion
						#region Wait for Help - Confident State
						else if (bushlingTarget.isFallingBack || bushlingTarget.attackingPlayer || bushlingTarget.currentAction == CreatureAction.Frozen)
						{
							if (!_waitForHelp)
							{
								_waitForHelp = true;
								_moving = false;
								animator.SetBool("Moving", _moving);

								animator.SetTrigger("LeafPoop");

							}
						}
						else
						{
							if (_waitForHelp)
							{
								_waitForHelp = false;
								animator.SetBool("LeafPoop", false);
							}
						}
						#endregion
					}
					#endregion
					#region Happy State
					else
					{
							// After a kill, the first frame with a target starts the charge and
							// hands this target to every other bigger good bushling.
							if (!_chargeBushlingTarget)
						{
							_chargeBushlingTarget = true;
							_happyState = false;
							ShareBushlingTarget();
						}
					}
					#endregion
				}

				#region Resume Attack - Confident State
				// A waiting bushling rejoins once it is bigger and the target has turned on the
				// player.
				if (_waitForHelp && biggerThanTarget && bushlingTarget.attackingPlayer)
				{
					_waitForHelp = false;
					animator.SetBool("LeafPoop", false);
				}

				#endregion

				#region Knockback
				if (isKnockback)
				{
					transform.position = Vector3.MoveTowards (transform.position, _kickupPoint, 5 * Time.deltaTime);

					_knockbackDistance = Vector3.Distance(transform.position, _kickupPoint);

					// Knockback finishes when within 0.05 units of _kickupPoint; distance is never
					// negative, so the lower bound always holds.
					if (_knockbackDistance >= 0 && _knockbackDistance < 0.05)
					{
						isKnockback = false;
					}
				}
				#endregion

				#region Charge Target
				else if (!_waitForHelp)
                {
                    // Charging runs when flagged, or whenever this bushling is bigger and the
                    // target is busy with the player.
                    if (_chargeBushlingTarget || (biggerThanTarget && bushlingTarget.attackingPlayer))
					{
						if (!_moving)
						{
							_moving = true;
							animator.SetBool("Moving", _moving);
						}
						transform.position = Vector3.MoveTowards(transform.position, bushlingTarget.transform.position, _speedLinear * Time.deltaTime);
					}
				#endregion

					#region Revolve Around
					else if (!isKnockdown && !bushlingTarget.attackingPlayer && !bushlingTarget.underAttack)
					{
						// Direction flips when isGood equals biggerThanTarget: a good bushling
						// that is bigger circles with dir -1, a smaller one with +1.
						float dir = isGood ? 1 : -1;
						if (isGood == biggerThanTarget)
						     dir =  - dir;
						
						if (!_moving)
						{
							_moving = true;
							animator.SetBool("Moving", _moving);
						}
						transform.RotateAround(pivotPoint.Value, Vector3.up, _speedRevolving * dir * Time.deltaTime);
						// RotateAround also turns the transform, so rotation is reset to keep the
						// sprite upright.
						transform.localRotation = Quaternion.identity;
					}
					#endregion
				}				
			}
			#endregion
		}
	}

	/// <summary>
	/// Scans every BushlingGood in the scene, this one included; each one that has appeared and is
	/// bigger than its own target is given this bushling's target and marked as past its first
	/// kill. The caller's animator is also switched to the attack layer and its wandering is frozen
	/// through _waitForIdle.
	/// </summary>
	public void ShareBushlingTarget()
	{
		var bushlingGood = FindObjectsOfType(typeof(BushlingGood));

		for (var i = 0; i < bushlingGood.Length; i++)
		{
			var bushling = (BushlingGood)bushlingGood[i];
			_thisBushling = bushling;

			if (_thisBushling.hasAppeared && _thisBushling.biggerThanTarget)
			{
				animator.SetBool("Walking", false);
				animator.SetLayerWeight(1, 1);
				animator.SetLayerWeight(2, 0);

				_thisBushling.sharingBushlingTarget = true;
				_thisBushling.firstTargetKilled = true;
				_thisBushling.bushlingTarget = bushlingTarget;

				_thisBushling.animator.SetBool("Walking", false);
				_thisBushling.animator.SetLayerWeight(1, 1);
				_thisBushling.animator.SetLayerWeight(2, 0);

				_waitForIdle = true;
			}
		}
	}

	/// <summary>
	/// Runs a timed sequence measured from the timer that StartUnderAttack resets: knockdown starts
	/// at _timerAttackDelay, which is 0 from Start, so on the first frame. Between 0.75 and 1.25
	/// seconds it slides toward _knockbackPoint, the kickup comes at _timerKickup (2.5), and at
	/// _timerKO (4) the attack ends and retreating begins.
	/// </summary>
	public void UpdateUnderAttack()
	{
		timer += Time.deltaTime;

		if (timer >= _timerAttackDelay && !_isAttackDelayed)
		{
			_isAttackDelayed = true;
			_isKickup = true;

			_appearCounter = 0;

			isRetreating = false;

			_isFacingAttacker = false;
			isKnockdown = true;
			animator.SetBool("UnderAttack", true);
		}

		if (timer >=_timerKickup && _isKickup)
		{
			_isAttackDelayed = false;
			_isKickup = false;
			animator.SetTrigger("Kickup");
			isKnockdown = false;
			animator.SetBool("UnderAttack", false);
		}

		if (timer >= _timerKO)
		{
			_isFacingAttacker = false;
			_isKickup = false;
			_isAttackDelayed = false;

			// _appearCounter is 0 while knocked down and set to 1 here at the knockout.
			_appearCounter = 1;

			isRetreating = true;

			isKnockback = false;

            timer = 0;

			_moving = true;
			animator.SetBool("Moving", _moving);

			EndUnderAttack();
		}

		if (timer >= 0.75f && timer < 1.25f &&_isAttackDelayed)
		{
			if (!isKnockback)
			{
				isKnockback = true;
			}

			transform.position = Vector3.MoveTowards(transform.position, _knockbackPoint, _speedRevolving * Time.deltaTime);
		}
		else if (timer >= 3.1f && timer < 3.6f && _isAttackDelayed)
		{
			transform.position = Vector3.MoveTowards(transform.position, _kickupPoint, _speedRevolving * Time.deltaTime);
		}
	}

	/// <summary>
	/// Happy mode is entered only when FindNewTarget yields no appeared target; it then resets the
	/// wander origin to the current position and sets a 3–5 second walk.
	/// </summary>
	protected override void UpdateNoTarget()
	{
		#region Happy State
		base.UpdateNoTarget();

		if (!_happyState)
		{
			FindNewTarget();
			if (bushlingTarget != null && bushlingTarget.hasAppeared)
			{
				return;
			}

			_happyState = true;
			_chargeBushlingTarget = false;

			animator.SetLayerWeight(2, 1);
			animator.SetLayerWeight(1, 0);

			animator.SetBool("Attacking", false);
			animator.SetTrigger("Kickup");
			isKnockdown = false;
			animator.SetBool("UnderAttack", false);

			_originalPosition = transform.position;
			_wanderTarget = _originalPosition;
			_timerWander = Random.Range(3f, 5f);
		}
		#endregion

		if (!hasAppeared && !appearing)
		{
			Appear();
		}
	}

	public override void OnGrowthFinished()
	{
		isGrowing = false;
		// Each call adds 35 to the circling speed, so repeated growths keep speeding the bushling
		// up.
		_speedRevolving += 35;
		animator.SetBool("Growing", false);
		isKnockdown = false;
		animator.SetBool("UnderAttack", false);

		if (isKnockback)
		{
			// A bushling still being knocked back is redirected to land at its target's position.
			_kickupPoint = bushlingTarget.transform.position;
		}

		if (!_happyState)
		{
			animator.SetLayerWeight(1, 1);
		}
	}

	/// <summary>
	/// Sets up a bushling that has just turned good: it counts as already appeared and past its
	/// first kill, so it skips the confident phase and goes straight to charging and happy
	/// wandering.
	/// </summary>
	public void FromEvil()
	{
		hasAppeared = true;
		firstTargetKilled = true;
		_skipIdleMove = true;
		_speedRevolving += 35;
		animator.SetTrigger("Spawn");
		animator.SetBool("FromEvil", true);

		_moving = false;
		animator.SetBool("Moving", _moving);

		animator.SetLayerWeight(1, 1);
	}

    /// <summary>
    /// Alternates between an idle phase and a walking phase on the shared timer, switching phases
    /// whenever the timer passes the current phase's length.
    /// </summary>
    public void UpdateWander()
	{		
		if (isIdle)
		{
			timer += Time.deltaTime;
			_moving = false;
			animator.SetBool("Moving", _moving);

			if (timer > _idleActionTime)
			{
				timer = 0;
				isIdle = false;

				_waitForIdle = false;
				_skipIdleMove = false;
				
				_wanderTarget = _originalPosition;
				// Integer Random.Range excludes its maximum, so each offset is -10 to 9 units from
				// _originalPosition.
				_wanderTarget.x += Random.Range(-10, 10);
				_wanderTarget.z += Random.Range(-10, 10);
				_timerWander = Random.Range(3f, 5f);
			}
		}
		else
		{
			timer += Time.deltaTime;
			_distanceWander = Vector3.Distance(transform.position, _wanderTarget);
			// The walk animation stops on arrival within 0.5 units, or when the distance did not
			// change since the last frame, which means the bushling is stuck.
			if (_distanceWander < 0.5f || _distanceWander == _distanceWanderPrevious)
			{
				_moving = false;
				animator.SetBool("Moving", _moving);
			}
			else
			{
				_distanceWanderPrevious = _distanceWander;
			}

			// _waitForIdle, set by collisions and target sharing, freezes position until the next
			// idle phase clears it.
			if (!_waitForIdle)
			{
				transform.position = Vector3.MoveTowards(transform.position, _wanderTarget, 4 * Time.deltaTime);
			}

			if (timer > _timerWander)
			{
				timer = 0;
				isIdle = true;

				// Integer range again, so _idleAction is 1 to 4, and each action sets how long the
				// idle phase lasts.
				_idleAction = Random.Range(1, 5);

				if (_moving)
				{
					_moving = false;
					animator.SetBool("Moving", _moving);
				}
				animator.SetBool("Walking", false);
				animator.SetInteger("IdleActions", _idleAction);
				animator.SetTrigger("PickIdle");
				switch (_idleAction)
				{
					case 1: _idleActionTime = 3.24f; break;
					case 2: _idleActionTime = 2f; break;
					case 3: _idleActionTime = 1f; break;
					case 4: _idleActionTime = 1.25f; break;
					case 5: _idleActionTime = 0.84f; break;
				}
			}
			else
			{
				// _skipIdleMove makes sure the walking animation is started only once for each
				// walk.
				if (!_skipIdleMove)
				{
					_skipIdleMove = true;
					_moving = true;
					animator.SetBool("Moving", _moving);
					animator.SetBool("Walking", true);
				}
			}
		}
	}

	/// <summary>
	/// Faces the attacker by negating the x scale, then places _knockbackPoint 5 units away on the
	/// x axis (+5 when flipped, -5 otherwise) and _kickupPoint halfway there. _retreatPoint mirrors
	/// the target, or its fallback point, through the pivot: with the pivot at (0,0,0) and the
	/// target at (3,y,4) it becomes (-3,0,-4).
	/// </summary>
	public override void StartUnderAttack()
	{
		base.StartUnderAttack();

		timer = 0;

		_moving = false;
		animator.SetBool("Moving", _moving);

		if (!_isFacingAttacker)
		{
			_isFacingAttacker = true;

			var bushlingPosition = bushlingTarget.transform.position;
			if (bushlingPosition.x < transform.position.x && !isSpriteFlipped)
			{
				isSpriteFlipped = true;
				transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				_knockbackPoint = new Vector3(transform.position.x + 5, transform.position.y, transform.position.z);
            }
			else if (bushlingPosition.x > transform.position.x && isSpriteFlipped)
			{
				isSpriteFlipped = false;
				transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
				_knockbackPoint = new Vector3(transform.position.x - 5, transform.position.y, transform.position.z);

            }
		}

		_knockbackPoint = new Vector3(transform.position.x + (isSpriteFlipped ? 5 : -5), transform.position.y, transform.position.z);

		if (!bushlingTarget.isFallingBack) 
		{
			_kickupPoint = Vector3.Lerp (transform.position, _knockbackPoint, 0.5f);

			float htop = bushlingTarget.transform.position.x - pivotPoint.Value.x;
			float vtop = bushlingTarget.transform.position.z - pivotPoint.Value.z;

			_retreatPoint = new Vector3 (pivotPoint.Value.x - htop, pivotPoint.Value.y, pivotPoint.Value.z - vtop);
		}
		else
		{
			_kickupPoint = Vector3.Lerp (transform.position, _knockbackPoint, 0.5f);

			float htop = bushlingTarget.fallbackPoint.x - pivotPoint.Value.x;
			float vtop = bushlingTarget.fallbackPoint.z - pivotPoint.Value.z;

			_retreatPoint = new Vector3 (pivotPoint.Value.x - htop, pivotPoint.Value.y, pivotPoint.Value.z - vtop);
		}
	}

    public override void EndUnderAttack()
	{
		base.EndUnderAttack();

		_isKickup = false;

		_moving = true;
		animator.SetBool("Moving", _moving);
	}

	public override void AttackBushlingTarget()
	{
		base.AttackBushlingTarget();

		attackingBushling = true;
		_skipIdleMove = true;
		animator.SetBool("Attacking", true);

		_moving = false;
		animator.SetBool("Moving", _moving);

		// A target is only punched once until isPunch is cleared; it is pushed 30 units along the
		// direction away from this bushling.
		if (!bushlingTarget.isPunch)
		{
			bushlingTarget.isPunch = true;
			bushlingTarget.punchDirection = (bushlingTarget.transform.position - transform.position).normalized;
            bushlingTarget.punchPoint = transform.position + bushlingTarget.punchDirection * 30;
		}
	}

	/// <summary>
	/// After _timeDuringGrow (2 seconds) of frames, growth ends, walking resumes, and both this
	/// bushling and its target get OnGrowthFinished.
	/// </summary>
	public void UpdateTimerGrow()
	{
		_timerGrow += Time.deltaTime;

		if (_timerGrow >= _timeDuringGrow)
		{
			_timerGrow = 0;
			isGrow = false;

			isGrowing = false;

			_moving = true;
			animator.SetBool("Moving", _moving);
			animator.SetBool("Walking", false);
			_transforming = false;

			OnGrowthFinished();

			if (bushlingTarget != null)
			{
				bushlingTarget.OnGrowthFinished();
			}
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		// Touching anything other than the object named "Terrain" stops movement until the next
		// idle phase.
		if (col.gameObject.name != "Terrain")
		{
			_waitForIdle = true;
			_moving = false;
			animator.SetBool("Moving", _moving);
		}

		var bushling = col.gameObject.GetComponent<Bushling>();
		if (bushling != null && !bushling.isGood && bushlingTarget != null && bushlingTarget.hasAppeared)
		{
			var bushlingScale = transform.localScale;
			// Size is compared by y scale, and only a strictly bigger bushling attacks; equal
			// sizes do nothing.
			if (bushlingScale.y > bushling.transform.localScale.y)
			{
				AttackBushlingTarget();
                
				if (bushling.attackingBushling)
				{
					sharingBushlingTarget = false;
					bushling.FinishAttacking();
				}

				bushling.StartUnderAttack();
            }
		}
	}

}
