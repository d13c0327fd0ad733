using UnityEngine;

// A snake that slithers back and forth along the x axis and bites.
// SnakeFlipperTrigger objects mark the ends of its run: touching one turns the snake around and it
// will not pass that end, not even while chasing. Its bite hurts only while the player is inside
// the SnakeBiteTrigger in front of its head (isBiteDamage).
public class EnemySnake : EnemyMoving
{
	[Header("Snake")]
	public bool startFacingRight = true;
	public float flipperClearDistance = 1f;
	public AudioClip biteSound;

	public bool isBiteDamage;

	private int _direction = 1;
	private int _blockedDirection;
	private Vector3 _flipPosition;

	protected override void Start()
	{
		base.Start();
		_direction = startFacingRight ? 1 : -1;
		SetSlitherTarget();
	}

	public override void UpdateNoPlayerInSight()
	{
		bool wasWandering = currentAction == CreatureAction.Wandering;
		base.UpdateNoPlayerInSight();
		if (currentAction == CreatureAction.None)
		{
			// Reached the end of a run: turn around. Just lost the player: carry on the same way.
			if (wasWandering)
			{
				_direction = -_direction;
			}
			SetSlitherTarget();
		}
	}

	public override void UpdateAttack()
	{
		if (_attackTimer > 0)
		{
			_attackTimer -= Time.deltaTime;
			if (!_attacked && _attackTimer <= attackDuration - damageOnTime)
			{
				if (isBiteDamage && currentAction != CreatureAction.Hit)
				{
					HitPlayer();
				}
				_attacked = true;
				_attackCooldownTimer = attackCooldown;
			}
		}
		else
		{
			_vectorToTarget = Player.instance.transform.position - transform.position;
			if (attackTrigger.playerIsPresent && _attackCooldownTimer <= 0)
			{
				animator.SetTrigger("Attack");
				animator.SetBool("Attacking", true);
				_attackTimer = attackDuration;
				_attacked = false;
				OnAttack();
			}
			else if (animator)
			{
				animator.SetBool("Attacking", false);
			}
		}
	}

	public override void HitPlayer()
	{
		base.HitPlayer();
		if (_audioSource && biteSound)
		{
			_audioSource.PlayOneShot(biteSound);
		}
		if (FXManager.instance)
		{
			bool flip = transform.localScale.x < 0f;
			FXManager.instance.Show(FXType.Bite, Player.instance.transform.position + new Vector3(0f, 2f, 0f), 3f, flip);
		}
	}

	public void OnFlipper()
	{
		// The end of the run lies the way the snake was heading.
		int heading = _vectorToTarget.x < 0f ? -1 : 1;
		_blockedDirection = heading;
		_flipPosition = transform.position;
		_direction = -heading;
		_facingDelay = 0f;
		if (currentAction == CreatureAction.Wandering || currentAction == CreatureAction.None)
		{
			SetSlitherTarget();
		}
	}

	protected override void MoveTowardTarget()
	{
		if (_blockedDirection != 0)
		{
			int heading = _vectorToTarget.x < 0f ? -1 : 1;
			if (heading == _blockedDirection)
			{
				// Never past a flipper: a run that heads back that way turns around at once.
				if (currentAction == CreatureAction.Wandering)
				{
					_direction = -_blockedDirection;
					SetSlitherTarget();
				}
				return;
			}
			if (Mathf.Abs(transform.position.x - _flipPosition.x) >= flipperClearDistance)
			{
				_blockedDirection = 0;
			}
		}
		base.MoveTowardTarget();
	}

	private void SetSlitherTarget()
	{
		targetPosition = transform.position + new Vector3(_direction * Mathf.Max(wanderRange, 1f), 0f, 0f);
		_vectorToTarget = targetPosition - transform.position;
		currentAction = CreatureAction.Wandering;
	}
}
