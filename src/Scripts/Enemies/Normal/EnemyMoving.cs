/*
 * Moves a ground enemy on the horizontal plane in three ways: toward the player while in sight,
 * around a looped route of patrol points, and toward a wander target chosen elsewhere. Each frame
 * the sight handlers pick a target and call MoveTowardTarget, which steps along x and z at speed.
 * UpdatePostMovement then compares positions across frames to drive the "Moving" animator flag,
 * and flips the sprite toward _vectorToTarget no more often than directionLimit allows.
 * currentAction is the state these handlers read and rewrite, and the patrol step needs
 * StartPatrol first so targetPosition points at the nearest patrol point.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyMoving : Enemy
{
    [Header("Wandering")]
    public float wanderRange;
    /// <summary>
    /// Replaced in Start by Player.enemySpeed; the inspector value survives only in _originalSpeed.
    /// </summary>
    public float speed = 1f;
    public int wanderFrequency = 2;
    /// <summary>
    /// Seconds that must pass after a sprite flip before another flip is allowed.
    /// </summary>
    public float directionLimit = 0.5f;
    /// <summary>
    /// Centre of the wander area; reset to the current position whenever a chase, flee or failed
    /// patrol ends.
    /// </summary>
    public Vector3 wanderPosition;

    [Header("Patroling")]
    public PatrolPointGroup patrolPointGroup;
    public GameObject spriteGroup;
    /// <summary>
    /// Starts as an empty list, so the count checks below work when no patrolPointGroup is
    /// assigned.
    /// </summary>
    protected List<Vector3> _patrolPoints = new List<Vector3>();
    protected int _currentPatrolPoint;
    protected bool _patroling;
    /// <summary>
    /// When false, patrol targets keep the enemy's own y, so the route is followed on the ground
    /// plane only.
    /// </summary>
    protected bool _verticalPatroling;

    protected bool _moving;
    /// <summary>
    /// Squared distances, so the movement test below needs no square root.
    /// </summary>
    protected float _moveDelta;
    protected float _minMove;
    protected float _facingDelay;
    protected Vector3 _lastPosition;
    protected float _originalSpeed;

    protected override void Start()
    {
        base.Start();
        _originalSpeed = speed;
        speed = Player.enemySpeed;
        wanderPosition = transform.position;
        // With the target on the enemy itself, a wander step before a real target is chosen gets a
        // zero vector and does not move.
        targetPosition = transform.position;
        if (patrolPointGroup)
        {
            _patrolPoints = patrolPointGroup.GetPatrolPoints();
        }
    }

    protected override void Update()
    {
        base.Update();
        // Clearing the flag when the action leaves Patroling makes the next patrol call
        // StartPatrol again and resume from the nearest point.
        if (_patroling && currentAction != CreatureAction.Patroling)
        {
            _patroling = false;
        }
    }

    protected override void UpdateAlive()
    {
        base.UpdateAlive();
        UpdatePostMovement();
    }

    public virtual void UpdateFacing()
    {
        if (_facingDelay > 0F)
        {
            // While the delay runs, facing is frozen even if the target crosses sides.
            _facingDelay -= Time.deltaTime;
        }
        else
        {
            if (currentAction == CreatureAction.Chasing || currentAction == CreatureAction.Wandering || currentAction == CreatureAction.Fleeing || currentAction == CreatureAction.Patroling)
            {
                if (spriteGroup)
                {
                    // Flips only when the horizontal direction and the scale sign disagree; a
                    // target straight ahead or behind in z (x equal to 0) leaves facing unchanged.
                    if (_vectorToTarget.x < 0 && spriteGroup.transform.localScale.x > 0 || _vectorToTarget.x > 0 && spriteGroup.transform.localScale.x < 0F)
                    {
                        spriteGroup.transform.localScale = new Vector3(-spriteGroup.transform.localScale.x, spriteGroup.transform.localScale.y, spriteGroup.transform.localScale.z);
                        _facingDelay = directionLimit;
                    }
                }
                else
                {
                    if (_vectorToTarget.x < 0 && transform.localScale.x > 0 || _vectorToTarget.x > 0 && transform.localScale.x < 0F)
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                        _facingDelay = directionLimit;
                    }
                }
            }
        }
    }

    public virtual void UpdatePostMovement()
    {
        UpdateFacing();
        // Movement is judged from the real displacement since last frame, not from the current
        // action.
        _moveDelta = DrawingUtilities.DistanceSquared(_lastPosition, transform.position);
        // Threshold is half a full-speed step, squared: with speed 4 and deltaTime 0.02 it is (2 *
        // 0.02)^2 = 0.0016, so a frame moving less than 0.04 units counts as standing still.
        _minMove = speed / 2F * Time.deltaTime;
        _minMove *= _minMove;
        _moving = _moveDelta > _minMove;
        animator.SetBool("Moving", _moving);
        _lastPosition = transform.position;
    }

    public override void UpdatePlayerInSight()
    {
        if (currentAction == CreatureAction.Hit)
        {
            // A hit enemy keeps its action and does not move this frame.
            return;
        }
        base.UpdatePlayerInSight();
        // A frightened enemy keeps its current action instead of switching to Chasing.
        if (attidude != CreatureAttitude.Frightened)
        {
            currentAction = CreatureAction.Chasing;
        }
        // Advances only once the attack timer has run out and the player is not already inside the
        // attack trigger, so the enemy stops at attack range.
        if (_attackTimer <= 0 && !attackTrigger.playerIsPresent)
        {
            MoveTowardTarget();
        }
    }

    public override void UpdateNoPlayerInSight()
    {
        base.UpdateNoPlayerInSight();
        if (currentAction == CreatureAction.Chasing || currentAction == CreatureAction.Fleeing)
        {
            // Losing the player ends a chase or flight and re-centres the wander area on the spot
            // where it ended.
            currentAction = CreatureAction.None;
            wanderPosition = transform.position;
        }
        else
        {
            if (currentAction == CreatureAction.Patroling)
            {
                if (!_patroling)
                {
                    StartPatrol();
                }
                // StartPatrol leaves the action untouched when there are no points, so this falls
                // back to idle here.
                if (_patrolPoints == null || _patrolPoints.Count < 1)
                {
                    currentAction = CreatureAction.None;
                    wanderPosition = transform.position;
                }
                else
                {
                    _vectorToTarget = targetPosition - transform.position;
                    MoveTowardTarget();
                    // Arrival radius is 0.5; the index wraps, so with 3 points it goes 0, 1, 2, 0.
                    if (Vector3.Distance(targetPosition, transform.position) < 0.5F)
                    {
                        _currentPatrolPoint++;
                        if (_currentPatrolPoint > _patrolPoints.Count - 1)
                        {
                            _currentPatrolPoint = 0;
                        }
                        targetPosition = _patrolPoints[_currentPatrolPoint];
                        if (!_verticalPatroling)
                        {
                            targetPosition.y = transform.position.y;
                        }
                    }
                }
            }
            else
            {
                if (currentAction == CreatureAction.Wandering)
                {
                    _vectorToTarget = targetPosition - transform.position;
                    MoveTowardTarget();
                    // Wandering uses a tighter 0.2 arrival radius before returning to no action.
                    if (Vector3.Distance(targetPosition, transform.position) < 0.2F)
                    {
                        currentAction = CreatureAction.None;
                    }
                }
            }
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (currentAction == CreatureAction.Wandering)
        {
            // Bumping into anything not tagged "Terrain" cancels a wander; chasing and patrolling
            // ignore collisions here.
            if (collision.collider.tag != "Terrain")
            {
                currentAction = CreatureAction.None;
            }
        }
    }

    protected virtual void MoveTowardTarget()
    {
        if (currentAction == CreatureAction.Hit)
        {
            return;
        }
        // Normalising before dropping y makes vertical offset slow the step: a vector of (3, 4, 0)
        // normalises to (0.6, 0.8, 0), so only 0.6 of speed is applied.
        Vector3 _movementVector = _vectorToTarget.normalized;
        transform.position += new Vector3(_movementVector.x, 0, _movementVector.z) * speed * Time.deltaTime;
    }

    public bool StartPatrol()
    {
        // Picks the nearest point by straight-line distance; on a tie the earlier index wins
        // because the test is strict. With no points it returns false and changes nothing.
        if (_patrolPoints != null && _patrolPoints.Count > 0)
        {
            _patroling = true;
            Vector3 _pos = transform.position;
            float _distance = float.MaxValue;
            for (int j = 0; j < _patrolPoints.Count; j++)
            {
                Vector3 _currentPos = _patrolPoints[j];
                float _currentDist = Vector3.Distance(_pos, _currentPos);
                if (_currentDist < _distance)
                {
                    _distance = _currentDist;
                    _currentPatrolPoint = j;
                    targetPosition = _currentPos;
                    if (!_verticalPatroling)
                    {
                        targetPosition.y = transform.position.y;
                    }
                }
            }
            return _patroling;
        }
        return false;
    }

    public override void OnIced()
    {
        base.OnIced();
        // Only when the base handler left the enemy Frozen is the movement flag cleared, so the
        // walk animation stops at once.
        if (currentAction == CreatureAction.Frozen)
        {
            _moving = false;
            animator.SetBool("Moving", _moving);
        }
    }
}
