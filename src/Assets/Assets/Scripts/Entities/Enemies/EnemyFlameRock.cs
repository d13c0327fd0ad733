/*
 * A stationary flame rock that cycles through cooldown, charge and attack. When the cooldown runs
 * out it becomes ready. Sighting the player starts a charge, and when the charge ends the attack
 * trigger turns on for attackTime seconds before cooldown starts again. While attacking, it swings
 * the trigger around itself toward the player and hurts the player every frame they are inside it.
 * Its health follows an InteractableDestructable: losing interaction kills it, and each hp drop
 * plays a hit animation. Freezing cancels the cycle.
 */
using UnityEngine;

public class EnemyFlameRock : Creature
{
    public FlamerockAttackTrigger attackTrigger;
    public float damage = 1f;
    [Range(0, 1)]
    public float direction;


    InteractableDestructable _choppable;

    protected MusicController _musicContoller;

    public float facingAngle;

    public bool canAttack = false;
    public bool charging = false;
    public float _chargeTimer;
    public bool attacking = false;
    protected float _attackTimer;
    protected float _attackCooldownTimer;

    float attackDistance = 2f;
    float _zOffset = 1f;

    public float chargeTime = 1.5f;
    public float attackTime = 5f;
    public float attackCooldown = 3f;


    protected override void Awake()
    {
        base.Awake();
        animator = transform.GetComponentInChildren<Animator>();

        _choppable = GetComponent<InteractableDestructable>();
        // Without an InteractableDestructable on the same object, Update cannot run.
        _choppable.maxHealth = (int)maxHealth;

    }

    protected override void Update()
    {
        base.Update();


        if (currentAction == CreatureAction.Dying || currentAction == CreatureAction.Dead) { return; }

        if (_choppable.enabled && !_choppable.enableInteraction) //DESTROYED BY PLAYER
        {
            Die();
            _choppable.enabled = false;
        }

        if (currentAction == CreatureAction.Frozen) { return; }
        // Health tracks the destructible's hp, and each drop fires one Hit trigger.
        if (_choppable.hp < health) { health = _choppable.hp; animator.SetTrigger("Hit"); }


        //ATTACK CYCLE
        if (!canAttack)
        {
            // The cooldown starts at zero, so the rock is ready on its first update. The attack
            // length is reloaded each time it becomes ready.
            if (_attackCooldownTimer > 0f) { _attackCooldownTimer -= Time.deltaTime; }
            else { canAttack = true; _attackTimer = attackTime; }
        }
        else
        {

            if(charging)
            {
                // When the charge ends, the trigger turns on and the attack phase begins.
                if (_chargeTimer > 0f) { _chargeTimer -= Time.deltaTime; }
                else { charging = false; animator.SetBool("Charging", charging); attacking = true; attackTrigger.On(); animator.SetBool("Attacking", attacking); }
            }
            else if (attacking)
            {
                if (_attackTimer > 0f) { _attackTimer -= Time.deltaTime; }
				else if(attacking) { attacking=false; canAttack = false; attackTrigger.Off(); animator.SetBool("Attacking",attacking); _attackCooldownTimer=attackCooldown;  }

                // Angle in degrees of the player-to-rock offset on the XZ plane, turned by 180
                // when the x scale is positive, then folded to its absolute value. For example,
                // with the player straight to the left on the same z, atan2(0, positive) = 0,
                // which becomes 180.
                facingAngle = Mathf.Atan2(transform.position.z - Player.instance.transform.position.z, transform.position.x - Player.instance.transform.position.x) * Mathf.Rad2Deg;
                
                if(transform.localScale.x > 0f) 
                { 
                    if(Player.instance.transform.position.z < transform.position.z) { facingAngle -= 180; }
                    else { facingAngle += 180; }
                }
                
                if(facingAngle < 0f) { facingAngle = -facingAngle; }

                // When the player is at a greater z than the rock, the angle snaps to 0 or 180,
                // whichever side is nearer.
                if (Player.instance.transform.position.z > transform.position.z) {
                    if (facingAngle < 90) { facingAngle = 0; }
                    else { facingAngle = 180; }
                }

                
                animator.SetFloat("Direction", facingAngle);
                
                float rad = facingAngle * Mathf.Deg2Rad;              
                // Puts the trigger attackDistance (2) from the centre at that angle, shifted +1 in
                // local z. Angle 180 gives (−2, 0, 1), and 90 gives (0, 0, −1).
                attackTrigger.transform.localPosition = new Vector3(Mathf.Cos(rad) * attackDistance, 0, -Mathf.Sin(rad) * attackDistance + _zOffset);

                if (attackTrigger.playerIsPresent)
                {
                    Player.instance.Hurt(damage, DamageSource.FlameRock);
                }
            }
        }


    }

    public override void PlayerJustSighted()
    {
        base.PlayerJustSighted();
        if (_musicContoller) { _musicContoller.QueueMusic(MusicQueue.Combat); }
    }

    public override void UpdatePlayerInSight()
    {
        if (!_playerSighted) { _playerSighted = true; PlayerJustSighted(); }

        // A charge starts only when the rock is ready and neither charging nor attacking.
        if (canAttack && !charging && !attacking)
        {
            charging = true;
            _chargeTimer = chargeTime;
            animator.SetBool("Charging", charging);
        }
    }

    public override void OnIced()
    {
        base.OnIced();
        // Setting canAttack to false sends the rock back into cooldown, so after thawing it counts
        // down whatever _attackCooldownTimer still holds before it can charge again.
        canAttack = false;
        charging = false;
        animator.SetBool("Charging", charging);
        attacking = false;
        animator.SetBool("Attacking", attacking);
        if (_animatorAudio) { _animatorAudio.audioSource.Stop(); }
    }
}
