/*
 * Drives a dragon whose behaviour is chosen each frame by action: 0 flies toward flyPoint, 1 flies
 * to a stickman and grabs it, and 2 attacks the goblin king at attackTarget. Update keeps the
 * sprite facing flyPoint and dispatches on action. While a stickman is attached, Update pins it to
 * pickUpPoint. SetFlyPoint and TargetStickmanToCarry switch modes from outside and can ask for
 * CutsceneController.FinishAction to be called once the move or the grab completes.
 * GoblinKing.attackingDragons is shared: each dragon that reaches its attack point increments it,
 * and at 6 or more, dragons still in attack mode drop to plain flying.
 */
using System;
using UnityEngine;

public class Dragon : Hatchable
{
	public GoblinKing goblinKing;

	public Transform attackTarget;

	public Transform pickUpPoint;

	public Stickman stickmanToCarry;

	public Animator animator;

	private float _distanceFlyPoint;

	public Vector3 flyPoint;

	public float _distancePickup;

	public int action = 2;

	private float _speedFly = 15f;

	private float _timerBite;

	private bool _isAttack;

	private bool _isFlyIn = true;

	private float _timeDuringBite;

	private bool _isSpriteFlipped;

	private bool _stickmanAttached;

	private bool _hasRoared;

	public AudioClip dragonRoar;

	private AudioSource _audioSource;

	private Vector3 _stickmanOffset;

	private bool _finishCutsceneActionOnFlyTo;

	private bool _finishCutsceneActionOnPickUp;

	protected void Awake()
	{
		// This is the bite interval, picked once per dragon between 3 and 6 seconds.
		_timeDuringBite = UnityEngine.Random.Range(3f, 6f);
		// A dragon disabled at load skips this caching and the setup in Start.
		if (base.enabled)
		{
			goblinKing = GoblinKing.instance;
		}
	}

	protected override void Start()
	{
		if (base.enabled)
		{
			base.Start();
			Messenger.instance.Publish("dragon", new Message(this, "start"));
			if (nest && nest.limitBillboard)
			{
				GetComponentInChildren<Billboard>().dampenAmount = 0.5f;
			}
			base.transform.position = nest.transform.position + new Vector3(0f, 0.8f, 2.5f);
			animator = GetComponentInChildren<Animator>();
			_audioSource = GetComponent<AudioSource>();
			// An inspector value could override the default action. Here, while fewer than 6
			// dragons attack, a new dragon is forced into attack mode.
			if (goblinKing.attackingDragons < 6)
			{
				action = 2;
			}
		}
	}

	private void Update()
	{
		_distanceFlyPoint = Vector3.Distance(base.transform.position, flyPoint);
		// This caps attackers at 6. A dragon still in attack mode at that count switches to action
		// 0 and keeps flying toward its current flyPoint.
		if (goblinKing.attackingDragons >= 6 && action == 2)
		{
			action = 0;
		}
		// An unflipped sprite faces +x. For example, a dragon at x=3 with flyPoint.x=1 flips to
		// face left, and flips back once flyPoint is to its right.
		if ((_isSpriteFlipped && base.transform.position.x < flyPoint.x) || (!_isSpriteFlipped && base.transform.position.x > flyPoint.x))
		{
			FlipSprite();
		}
		switch (action)
		{
		case 0:
			_speedFly = 15f;
			FlyToPoint();
			break;
		case 1:
			_speedFly = 15f;
			if (!_stickmanAttached)
			{
				_distancePickup = Vector3.Distance(base.transform.position, flyPoint);
				// Within 0.5 units of the point 2 above the stickman, the dragon grabs it and
				// heads to 5 above the stickman's position, lifting it.
				if (_distancePickup < 0.5f)
				{
					AttachStickman();
					action = 0;
					flyPoint = stickmanToCarry.transform.position;
					flyPoint.y += 5f;
				}
				else
				{
					FlyToPoint();
				}
			}
			break;
		case 2:
			_speedFly = 30f;
			AttackGoblinKing();
			break;
		}
		if (_stickmanAttached)
		{
			stickmanToCarry.transform.position = pickUpPoint.transform.position + _stickmanOffset;
		}
	}

	public void FlipSprite()
	{
		// Only the animator's transform is mirrored, not the root. The flag is re-read from the
		// resulting scale, so it tracks repeated flips.
		animator.transform.localScale = new Vector3(0f - animator.transform.localScale.x, animator.transform.localScale.y, animator.transform.localScale.z);
		_isSpriteFlipped = animator.transform.localScale.x < 0f;
	}

	public void AttachStickman()
	{
		_stickmanAttached = true;
		animator.SetBool("Carry", true);
		stickmanToCarry.rigidbody.useGravity = false;
		stickmanToCarry.SetIsKinematic(true);
		stickmanToCarry.PlayVoice(StickmanVoice.Panic);
		// The carry offset is captured at the grab, and Update keeps the stickman at this offset
		// until DetachStickman.
		_stickmanOffset = stickmanToCarry.transform.position - pickUpPoint.transform.position;
		if (_finishCutsceneActionOnPickUp)
		{
			FinishCutsceneAction();
		}
	}

	public void FinishCutsceneAction()
	{
		CutsceneController.instance.FinishAction();
		// Both flags are cleared, so one finish call satisfies whichever request was pending.
		_finishCutsceneActionOnPickUp = false;
		_finishCutsceneActionOnFlyTo = false;
	}

	public void DetachStickman()
	{
		_stickmanAttached = false;
		animator.SetBool("Carry", false);
		stickmanToCarry.rigidbody.useGravity = true;
		stickmanToCarry.SetIsKinematic(false);
		// After the drop, the dragon goes back to flying toward whatever flyPoint is current.
		action = 0;
	}

	public void FlyToPoint()
	{
		// float.Epsilon makes this an exact-arrival test. The completion check fires on the frame
		// MoveTowards lands on the point, and it fires immediately if the dragon is already there.
		if ((base.transform.position - flyPoint).sqrMagnitude > float.Epsilon)
		{
			base.transform.position = Vector3.MoveTowards(base.transform.position, flyPoint, _speedFly * Time.deltaTime);
			if (_finishCutsceneActionOnFlyTo && (base.transform.position - flyPoint).sqrMagnitude <= float.Epsilon)
			{
				FinishCutsceneAction();
			}
		}
		else if (_finishCutsceneActionOnFlyTo)
		{
			FinishCutsceneAction();
		}
	}

	public void SetFlyPoint(Vector3 point, bool needFinishCutsceneAction = false)
	{
		action = 0;
		flyPoint = point;
		_finishCutsceneActionOnFlyTo = needFinishCutsceneAction;
	}

	public void TargetStickmanToCarry(Stickman stickman, bool needFinishCutsceneAction = false)
	{
		stickmanToCarry = stickman;
		action = 1;
		flyPoint = stickman.transform.position;
		flyPoint.y += 2f;
		_finishCutsceneActionOnPickUp = needFinishCutsceneAction;
	}

	public void AttackGoblinKing()
	{
		// By default the dragon only matches the target's height, keeping its own x and z.
		flyPoint = new Vector3(base.transform.position.x, attackTarget.position.y, base.transform.position.z);
		// Attack points named DragonAttack2, 4 and 6 force the flipped sprite, and DragonAttack5
		// below forces it back.
		if (!_isSpriteFlipped && (attackTarget.name == "DragonAttack2" || attackTarget.name == "DragonAttack4" || attackTarget.name == "DragonAttack6"))
		{
			FlipSprite();
		}
		// The attack has two phases. The fly-in rises at the dragon's own x to the target's height
		// and z; after that, the dragon closes on the exact target and bites on a timer.
		if (_isAttack)
		{
			flyPoint = attackTarget.position;
			if (!_hasRoared)
			{
				_hasRoared = true;
				_audioSource.PlayOneShot(dragonRoar, 1f);
			}
			if (Vector3.Distance(base.transform.position, attackTarget.position) > 0.5f)
			{
				FlyToPoint();
				return;
			}
			// The bite timer advances only within 0.5 units of the target. With a 4 s interval,
			// the Attack trigger fires every 4 s.
			_timerBite += Time.deltaTime;
			if (_timerBite >= _timeDuringBite)
			{
				_timerBite = 0f;
				animator.SetTrigger("Attack");
			}
			if (_isSpriteFlipped && attackTarget.name == "DragonAttack5")
			{
				FlipSprite();
			}
		}
		else
		{
			if (!_isFlyIn)
			{
				return;
			}
			flyPoint = new Vector3(base.transform.position.x, attackTarget.position.y, attackTarget.position.z);
			_distanceFlyPoint = Vector3.Distance(base.transform.position, flyPoint);
			if (_distanceFlyPoint > 0.5f)
			{
				FlyToPoint();
				return;
			}
			// _isFlyIn is never set back to true in this class, so each dragon increments
			// attackingDragons at most once.
			_isFlyIn = false;
			_isAttack = true;
			animator.SetTrigger("Attack");
			goblinKing.attackingDragons++;
		}
	}
}
