/*
 * Extends the moving enemy with a lunge and random idle behaviour. Update runs the lunge: when
 * lungeTrigger becomes active in the hierarchy it pushes the rat along the flattened
 * _vectorToTarget for lungeTime seconds, then rearms once the trigger goes inactive. When not
 * patrolling and in its default animation state, UpdateAlive waits idleTime between picks, and
 * ChooseNewAction either plays one of idleActions animations or wanders to a random point around
 * wanderPosition, weighted by wanderFrequency.
 */
using UnityEngine;

public class EnemyRat : EnemyMoving
{
	public GameObject lungeTrigger;
	public float lungeDistance = 2f;
	public float lungeTime = 0.5f;
    public float idleTime = 0.5f;
    public int idleActions;
	public bool extraVulnerableToTrees;

	private bool _hasLunged;
	private bool _lunging;
	private float _lungeTimer;
	private Vector3 _lungeVector;

	protected override void Start()
	{
		base.Start();
		damageSource = DamageSource.Rat;
	}

	protected override void Update()
	{
		// Lunge strength follows the global enemy speed each frame.
		lungeDistance = Player.enemySpeed;
		base.Update();
		if (currentAction != CreatureAction.Hit)
		{
			if (_lunging)
			{
				_lungeTimer -= Time.deltaTime;
				transform.position += _lungeVector * Time.deltaTime;
				_lunging = _lungeTimer > 0F;
			}
			else
			{
				if (!_hasLunged && lungeTrigger.activeInHierarchy)
				{
					_hasLunged = true;
					_lungeTimer = lungeTime;
					// _vectorToTarget is not normalised, so lunge speed scales with its length:
					// length 3 and lungeDistance 2 give 6 units per second.
					_lungeVector = _vectorToTarget * lungeDistance;
					_lungeVector -= new Vector3(0F, _lungeVector.y, 0F);
					_lunging = true;
				}
				else
				{
					if (_hasLunged && !lungeTrigger.activeInHierarchy)
					{
						_hasLunged = false;
						_lunging = false;
					}
				}
			}
		}
	}

	protected override void UpdateAlive()
	{
		base.UpdateAlive();
		if (!_patroling)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(defaultStateName) && idleActions + wanderFrequency > 0)
			{
				if (_chooseBuffer > 0)
				{
					_chooseBuffer -= Time.deltaTime;
				}
				else
				{
					ChooseNewAction();
				}
			}
		}
	}

	public void ChooseNewAction()
	{
		_chooseBuffer = idleTime;
		// With idleActions 2 and wanderFrequency 2 the roll is 0 to 3: 0 or 1 plays that idle
		// animation, 2 or 3 wanders.
		int _randomAction = Random.Range(0, idleActions + wanderFrequency);
		if (_randomAction >= idleActions)
		{
			// The wander target lies in a square of side wanderRange centred on wanderPosition, at
			// the rat's own height.
			float _xPos = wanderPosition.x + UnityEngine.Random.Range(-wanderRange / 2, wanderRange / 2);
			float _zPos = wanderPosition.z + UnityEngine.Random.Range(-wanderRange / 2, wanderRange / 2);
			targetPosition = new Vector3(_xPos, transform.position.y, _zPos);
			currentAction = CreatureAction.Wandering;
			animator.SetBool("Moving", true);
		}
		else
		{
			animator.SetInteger("NextAction", _randomAction);
			animator.SetTrigger("ChooseState");
		}
	}

	public override bool Hurt(float amount = 1, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
	{
		if (damageSource == DamageSource.InkDestroy && extraVulnerableToTrees)
		{
			amount *= 4f;
		}
		if (base.Hurt(amount, damageSource, knockBack))
		{
			// A successful hit cancels any lunge in progress.
			_hasLunged = false;
			_lunging = false;
			_lungeTimer = 0F;
			return true;
		}
		return false;
	}

	public override bool Die()
	{
		Messenger.instance.Publish("rat", new Message(this, "killed"));
		return base.Die();
	}

	public override void PlayerJustSighted()
	{
		base.PlayerJustSighted();
		if (FXManager.instance)
		{
			bool _facingLeft = transform.localScale.x < 0;
			FXManager.instance.Show(FXType.Alert, transform.position + new Vector3(5 * (_facingLeft ? -1 : 1), 3, 0), 3f, _facingLeft, transform);
		}
	}

    public override void OnIced()
    {
		// A rat frozen mid-lunge gets its ice cube raised 3.5 units; the cube is also shifted 0.5
		// units toward negative z.
		iceCubeOffset = (_lunging) ? Vector3.up * 3.5f : Vector3.zero;
		if (_iceCube)
		{
			_iceCube.transform.localPosition = iceCubeOffset;
			_iceCube.transform.localPosition += new Vector3(0f, 0f, -0.5f);
		}
		base.OnIced();
    }
}
