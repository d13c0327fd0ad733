/*
 * Adds ground movement to Creature: wandering around a home point, chasing or fleeing the player,
 * and guarding a point. UpdateAlive first runs the base sighting logic, whose overrides here set
 * targetPosition and _vectorToTarget and call MoveTowardTarget. It then updates facing and the
 * Moving animator flag. Last, it chooses a new idle animation or wander target when the creature
 * is idle in the default state or stuck. Attitude sets the action taken on first sighting. Losing
 * sight of the player while chasing or fleeing returns the creature to None, with its current
 * position as the new wander centre.
 */
using UnityEngine;

public class CreatureMoving : Creature
{
	[Header("Movement Settings")]
	public float speed = 1.0f; 
	[Tooltip("Flips this creatures x scale based on its horizontal movement")]
	public bool flipFlopFacing = true;
	[Tooltip("The time this creature must wait between changing directions")]
	public float directionLimit = 0.5f;
	[Tooltip("This creatures facing")]
	public float facingAngle = 0.0f;
	[Header("Wander Settings")]
	public float wanderDistanceMinimum = 0.0f;
	public float wanderDistanceMaximum = 0.0f;
	/// <summary>
	/// Weight of wandering against idleActions in ChooseNewAction; e.g. idleActions 3 and
	/// wanderFrequency 2 give a 2 in 5 chance of wandering.
	/// </summary>
	public int wanderFrequency = 2;
	public int idleActions = 0;
	public float idleTime = 0.5f;
	[Header("Guarding Vars")]
	public GameObject guardPoint = null;
	public int guardAction = 0;
	[Header("Debug Values (Do Not Modify)")]
	public bool moving = false;
	public float moveDelta = 0.0f;
	public float minMove = 0.0f;
	public Vector3 wanderPosition = Vector3.zero;
	
	protected float _originalSpeed = 1.0f;
	protected float _directionChangeTimer = 0.0f;
	protected Vector3 _lastPosition = Vector3.zero;
	/// <summary>
	/// Counts frames spent Wandering without moving; past 5 it forces a new choice even outside the
	/// default animation state.
	/// </summary>
	protected int _stuckCounter = 0;
	
	protected override void Awake ()
	{
		base.Awake ();
		// The wander centre and the target both start at the spawn position.
		wanderPosition = transform.position;
		targetPosition = transform.position;
		_originalSpeed = speed;
	}
	
	protected override void UpdateAlive ()
	{
		base.UpdateAlive ();
		
		UpdateFacingAndAnimation();
		
		if(currentAction == CreatureAction.Wandering && !moving)
			_stuckCounter++;
		
		// A new choice is made only when idle or wandering, and only if stuck or back in the
		// default animation state with at least one option to pick; _chooseBuffer delays it by
		// idleTime.
		if( (currentAction == CreatureAction.Wandering || currentAction == CreatureAction.None) && 
			(_stuckCounter > 5 || (animator.GetCurrentAnimatorStateInfo(0).IsName(defaultStateName) && idleActions + wanderFrequency > 0)))
		{
			if(_chooseBuffer > 0)
				_chooseBuffer -= Time.deltaTime;
			else
				ChooseNewAction();
		}
		
	}
	
	public virtual void UpdateFacingAndAnimation()
	{
		if(_directionChangeTimer > 0)
			_directionChangeTimer -= Time.deltaTime;
		else if(currentAction == CreatureAction.Chasing || currentAction == CreatureAction.Wandering || currentAction == CreatureAction.Fleeing)
		{
			if(flipFlopFacing)
			{
				// Flips the x scale when the target lies on the side opposite the facing;
				// directionLimit then blocks another flip for that long.
				if( (_vectorToTarget.x < 0 && transform.localScale.x > 0) || 
					(_vectorToTarget.x > 0 && transform.localScale.x < 0))
				{
					transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
					_directionChangeTimer = directionLimit;
				}
			}
			else
			{
				// Angle from the target to the creature in the xz plane, folded to 0-180; e.g. a
				// target on +x gives 180, on -x gives 0, and one directly along z gives 90.
				facingAngle = Mathf.Atan2(transform.position.z - targetPosition.z, transform.position.x - targetPosition.x) * Mathf.Rad2Deg;
				
				if(facingAngle < 0)
					facingAngle = -facingAngle;
	
				animator.SetFloat("FacingAngle", facingAngle);
			}
		}
		
		// Half the per-frame travel at the current speed, squared to match the squared distance;
		// e.g. speed 2 at 60 fps gives (1/60)^2, about 0.00028. Knockback movement also counts.
		minMove = (speed / 2) * Time.deltaTime;
		minMove = minMove * minMove;
		moveDelta = DrawingUtilities.DistanceSquared(_lastPosition, transform.position);
		moving = moveDelta > minMove;
		animator.SetBool("Moving", moving);
		
		_lastPosition = transform.position;
	}
	
	public override void UpdatePlayerInSight ()
	{
		base.UpdatePlayerInSight ();
		
		switch(currentAction)
		{
		case CreatureAction.Chasing:
			targetPosition = Player.instance.transform.position;
			_vectorToTarget = targetPosition - transform.position;
			MoveTowardTarget();
			break;
		case CreatureAction.Fleeing:
			Vector3 pv = Vector3.Normalize(Player.instance.transform.position - transform.position);
			pv.y = 0.0f;
			// A point one speed-length straight away from the player on the horizontal plane; only
			// its direction matters to MoveTowardTarget.
			targetPosition = transform.position - (pv * speed);
			_vectorToTarget = targetPosition - transform.position;
			MoveTowardTarget();
			break;
		case CreatureAction.Wandering:
			_vectorToTarget = targetPosition - transform.position;
			MoveTowardTarget();
			// Wandering ends within 0.2 units of the target, after which a new action can be
			// chosen.
			if(Vector3.Distance(targetPosition, transform.position) < 0.2f)
				currentAction = CreatureAction.None;
			break;
		}
	}
	
	public override void PlayerJustSighted ()
	{
		base.PlayerJustSighted ();
		
		switch(attidude)
		{
		case CreatureAttitude.Curious:
			currentAction = CreatureAction.Chasing;
			break;
		case CreatureAttitude.Frightened:
			// A hiding creature stays hidden rather than fleeing.
			if(currentAction != CreatureAction.Hiding)
				currentAction = CreatureAction.Fleeing;
			break;
		}
	}
	
	public override void UpdateNoPlayerInSight ()
	{
		base.UpdateNoPlayerInSight ();
		
		switch(currentAction)
		{
		case CreatureAction.Guarding:
			if(guardPoint)
			{
				targetPosition = guardPoint.transform.position;
				_vectorToTarget = targetPosition - transform.position;
				// At the guard point, the guard animation is triggered only from the default
				// state, so it is not restarted every frame.
				if(Vector3.Distance(targetPosition, transform.position) < 0.2f)
				{
					AnimatorStateInfo animInfo = animator.GetCurrentAnimatorStateInfo(0);
					if(animInfo.IsName(defaultStateName))
					{
						animator.SetInteger("NextAction", guardAction);
						animator.SetTrigger("ChooseState");
					}
				}
				else
				{
					MoveTowardTarget();
				}
			}
			else if(animator.GetCurrentAnimatorStateInfo(0).IsName(defaultStateName))
			{
				animator.SetInteger("NextAction", guardAction);
				animator.SetTrigger("ChooseState");
			}
			break;
		case CreatureAction.Chasing:
		case CreatureAction.Fleeing:
			currentAction = CreatureAction.None;
			// The spot where the chase or flight ended becomes the new wander centre.
			wanderPosition = transform.position;
			break;
		case CreatureAction.Wandering:
			_vectorToTarget = targetPosition - transform.position;
			MoveTowardTarget();
			if(Vector3.Distance(targetPosition, transform.position) < 0.2f)
				currentAction = CreatureAction.None;
			break;
		}
	}
	
	public virtual void OnCollisionEnter(Collision collision)
	{
		// Any collision with something not tagged Terrain ends the wander, so a new action gets
		// chosen.
		if(currentAction == CreatureAction.Wandering && collision.collider.tag != "Terrain")
		{
			currentAction = CreatureAction.None;
		}
	}

	public virtual void ChooseNewAction()
	{
		_stuckCounter = 0;
		_chooseBuffer = idleTime;

		// The upper bound is exclusive; e.g. idleActions 3 and wanderFrequency 2 give 0 to 2 as
		// idle animation indices and 3 or 4 as a wander.
		int action = Random.Range(0, idleActions + wanderFrequency);
		
		if(action < idleActions)
		{
			animator.SetInteger("NextAction", action);
			animator.SetTrigger("ChooseState");
		}
		else
		{
			SetWanderTarget();
			currentAction = CreatureAction.Wandering;
		}
	}
	
	protected void SetWanderTarget()
	{
		// The target lies on a ring around wanderPosition, not the current position, at a random
		// distance and a whole-degree angle, so wandering stays near the home point.
		float w = Random.Range(wanderDistanceMinimum, wanderDistanceMaximum);
		float t = Random.Range(0, 360) * Mathf.Deg2Rad;
		float x = Mathf.Cos(t) * w;
		float z = Mathf.Sin(t) * w;
		targetPosition = new Vector3(x,0,z) + wanderPosition;
	}
	
	protected void MoveTowardTarget()
	{
		Vector3 dir = _vectorToTarget.normalized;
		// The direction is normalized before y is dropped, so a height difference to the target
		// slows horizontal movement.
		transform.position += new Vector3(dir.x, 0.0f, dir.z) * speed * Time.deltaTime;
	}
}
