/*
 * Runs a boss fight as a timer-driven action machine: SetCurrentAction resets _actionCounter and
 * _attackSpawned and fires the matching animator trigger, and UpdateAlive advances the current
 * action each frame. Chasing walks toward the player on the ground plane, switches to the fist
 * slam when the player is within slam reach, and after _chaseTime picks the ink bolt or ink ring
 * at random. Each attack spawns its effect once partway through and returns to chasing after
 * _attackTime. Appear starts the intro, hits tint the boss by health band, and a successful death
 * runs the defeat cutscene and grants an achievement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyPitRat2 : Enemy
{
	public float speed;

	public Transform fistSlamPoint;
	public float fistSlamDamage;

	public InkSpikeRing inkRing;
	public Transform inkRingSpawn;
	public InkSpikeBolt inkBolt;
	public Transform inkBoltSpawn;

	public Cutscene defeatCutscene;
	public NPCMoodProximity moodController;

	private bool _moving;
	private float _moveDelta;
	private float _minMove;
	private float _facingDelay;
	private Vector3 _lastPosition;

	private float _actionCounter;
	private bool _attackSpawned;
	private float _appearTime = 8.25f;
	private float _hitTime = 0.825f;
	private float _chaseTime = 5f;
	private float _attackTime = 1.5f;

	private float _fistSlamRange;
	private bool _roared;

	protected override void Start()
	{
		// A quarter of maxHealth, assigned before base.Start runs.
		hitAnimThreshold = maxHealth / 4f;
		base.Start();
		inkRing.gameObject.SetActive(false);
		// Slam reach is the horizontal x offset between the body and the fist point.
		_fistSlamRange = Mathf.Abs((transform.position - fistSlamPoint.position).x);
	}

	protected override void UpdateAlive()
	{
		speed = Player.enemySpeed;
		switch (currentAction)
		{
			case CreatureAction.Attack1:
				_actionCounter += Time.deltaTime;
				if (!_attackSpawned && _actionCounter > 1f)
				{
					_attackSpawned = true;
					MainCamera.instance.Shake(1f, 1f);
					// The player's height is replaced by the slam point's, so only ground-plane
					// distance under 5 units counts for damage, applied 1 s into the attack.
					Vector3 _position = Player.instance.transform.position;
					_position.y = fistSlamPoint.position.y;
					if (Vector3.Distance(fistSlamPoint.position, _position) < 5f)
					{
						Player.instance.Hurt(fistSlamDamage);
					}
				}
				// With _attackTime 1.5, each attack lasts 1.5 s before chasing resumes.
				if (_actionCounter > _attackTime)
				{
					SetCurrentAction(CreatureAction.Chasing);
				}
				break;
			case CreatureAction.Attack2:
				_actionCounter += Time.deltaTime;
				if (!_attackSpawned && _actionCounter > 0.45f)
				{
					MainCamera.instance.Shake(1f, 1f);
					_attackSpawned = true;
					SpawnInkBolt();
				}
				if (_actionCounter > _attackTime)
				{
					SetCurrentAction(CreatureAction.Chasing);
				}
				break;
			case CreatureAction.Attack3:
				_actionCounter += Time.deltaTime;
				if (!_attackSpawned && _actionCounter > 1f)
				{
					MainCamera.instance.Shake(1f, 1f);
					_attackSpawned = true;
					SpawnInkRing();
				}
				if (_actionCounter > _attackTime)
				{
					SetCurrentAction(CreatureAction.Chasing);
				}
				break;
			case CreatureAction.Chasing:
				{
					Vector3 _directionToPlayer = Player.instance.transform.position - transform.position;
					_directionToPlayer.y = 0;
					_directionToPlayer.Normalize();
					transform.position += _directionToPlayer * speed * Time.deltaTime;
					// Slam range needs x within the slam reach and depth (z) within 2 units.
					if (Mathf.Abs(transform.position.x - Player.instance.transform.position.x) < _fistSlamRange &&
						Mathf.Abs(transform.position.z - Player.instance.transform.position.z) < 2f)
					{
						SetCurrentAction(CreatureAction.Attack1);
					}
					_actionCounter += Time.deltaTime;
                    // After 5 s of chasing without a slam, a 50/50 roll picks the ink bolt or the
                    // ink ring.
                    if (_actionCounter > _chaseTime)
                    {
						if (Random.value < 0.5f)
                        {
							SetCurrentAction(CreatureAction.Attack2);
                        }
						else
                        {
							SetCurrentAction(CreatureAction.Attack3);
                        }
					}
				}
				break;
			case CreatureAction.Hiding:
				// Returning skips the liquid check, movement flag and facing while hidden.
				return;
			case CreatureAction.Appearing:
				_actionCounter += Time.deltaTime;
				// The roar shake fires at 7.25 s (one second before the 8.25 s intro ends); at
				// 8.25 s chasing starts and a liquid bounds update is requested.
				if (!_roared && _actionCounter >= _appearTime - 1.0f)
				{
					_roared = true;
					MainCamera.instance.Shake(0.5f, 1f);
				}
				if (_actionCounter > _appearTime)
				{
					SetCurrentAction(CreatureAction.Chasing);
					Liquids.instance.RequestBoundsUpdate(0.5f, false);
				}
				return;
			case CreatureAction.Hit:
				_actionCounter += Time.deltaTime;
				if (_actionCounter > _hitTime)
				{
					SetCurrentAction(CreatureAction.Chasing);
				}
				break;
		}

		if (checkLiquids && Liquids.instance)
		{
			Liquids.instance.CheckCollision(this);
		}

		// Same squared-displacement test as other moving enemies: moving means travelling more
		// than half a full-speed step this frame.
		_moveDelta = DrawingUtilities.DistanceSquared(_lastPosition, transform.position);
		_minMove = speed / 2F * Time.deltaTime;
		_minMove *= _minMove;
		_moving = _moveDelta > _minMove;
		animator.SetBool("Moving", _moving);
		_lastPosition = transform.position;

		SetFacing();
	}

	public void SpawnInkRing()
	{
		inkRing.gameObject.SetActive(true);
		inkRing.transform.position = inkRingSpawn.position;
		inkRing.Attack();
	}

	public void SpawnInkBolt()
	{
		inkBolt.gameObject.SetActive(true);
		inkBolt.transform.position = inkBoltSpawn.position;
		inkBolt.Attack();
	}

	public void SetFacing()
	{
		if (_facingDelay > 0f)
		{
			_facingDelay -= Time.deltaTime;
		}
		else
		{
			// Facing toward the player is re-checked at most every 0.5 s.
			_facingDelay = 0.5F;
			float _playerSign = Player.instance.transform.position.x - transform.position.x;
			if (_playerSign > 0 && transform.localScale.x < 0 ||
				_playerSign < 0 && transform.localScale.x > 0)
			{
				Vector3 _scale = transform.localScale;
				_scale.x = -_scale.x;
				transform.localScale = _scale;
			}
		}
	}

	public override void OnIced()
	{
		base.OnIced();
		if (currentAction == CreatureAction.Frozen)
		{
			_moving = false;
			animator.SetBool("Moving", _moving);
		}
	}

	public void SetCurrentAction(CreatureAction action)
	{
		currentAction = action;
		_attackSpawned = false;
		_actionCounter = 0f;
		switch (currentAction)
		{
			case CreatureAction.Attack1:
				animator.SetTrigger("Attack1");
				break;
			case CreatureAction.Attack2:
				animator.SetTrigger("Attack2");
				break;
			case CreatureAction.Attack3:
				animator.SetTrigger("Attack3");
				break;
			case CreatureAction.Chasing:
				// The coroutine shakes the camera once per second for as long as the action stays
				// Chasing.
				StartCoroutine(ChasingCameraShake());
				break;
			case CreatureAction.Appearing:
                if (moodController)
                {
					moodController.gameObject.SetActive(true);
                }
				animator.SetTrigger("Appear");
				break;
			case CreatureAction.Hit:
				animator.SetTrigger("Hit");
				break;
		}
	}

	private IEnumerator ChasingCameraShake()
	{
		while (currentAction == CreatureAction.Chasing)
		{
			MainCamera.instance.Shake(0.25f, 0.25f);
			yield return new WaitForSeconds(1.0f);
		}
	}

	public void Appear()
	{
		SetCurrentAction(CreatureAction.Appearing);
	}

    protected override void PlayHitAnim()
    {
        base.PlayHitAnim();
		// Bands are checked from lowest up: with maxHealth 100 and health 40, the first test fails
		// and the second (40 <= 50) gives the (1, 0.75, 0.75) tint.
		if (health <= maxHealth * 0.25f)
        {
			_defaultColor = new Color(1f, 0.6f, 0.6f, 1f);
        }
		else if (health <= maxHealth * 0.5f)
        {
			_defaultColor = new Color(1f, 0.75f, 0.75f, 1f);
        }
		else if (health <= maxHealth * 0.75f)
		{
			_defaultColor = new Color(1f, 0.9f, 0.9f, 1f);
		}
		speed *= 1.1f;
    }

    public override bool Die()
    {
		if (base.Die())
        {
			if (moodController)
            {
				moodController.gameObject.SetActive(false);
            }
			if (defeatCutscene)
            {
				CutsceneController.instance.StartCutscene(defeatCutscene);
			}
			// Reached only when the base death succeeds.
			AchievementService.instance.EarnAchievement(GameAchievement.BeatFirstBoss);
			return true;
        }
		return false;
    }
}
