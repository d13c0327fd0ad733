/*
 * Runs an enemy's attack cycle on top of Creature's per-frame update. While the player is in
 * sight, UpdateAttack starts an attack once the player is inside attackTrigger and the cooldown
 * has run out. It then counts the attack down and tries to deal damage once, damageOnTime seconds
 * in, if the player is inside damageTrigger. The attack and cooldown timers and the _attacked flag
 * are shared by UpdateAlive, UpdateAttack, Hurt and PlayerJustOutOfSight. Spawn sets _spawning,
 * which stops UpdateAlive until the spawn animation or scale-up ends and any camera cutscene is
 * over.
 */
using UnityEngine;
using System.Collections;

//Clase de que heredan los enemies.
public class Enemy : Creature {
    public PlayerTrigger attackTrigger; // Trigger que activa el ataque
    public PlayerTriggerPersistent damageTrigger; // Trigger que hace daño
    public KnockBack knockBack;
    public bool damageOnCollide;
    public DamageSource damageSource;
    public float damage = 4f;
    public float attackDuration = 2f; // Duración del ataque
    /// <summary>
    /// Counted from the start of the attack. For example, with attackDuration 2 and damageOnTime
    /// 0.7, the damage check happens when _attackTimer falls to 1.3.
    /// </summary>
    public float damageOnTime = 0.7f; // Tiempo de ataque necesario para hacer daño a partir de que se activa el ataque
    public float attackCooldown = 1f; // Tiempo entre ataques
    public AudioClip alertSound;

    protected float _attackCooldownTimer;
    protected float _attackTimer;
    protected bool _attacked;

    protected DamagePlayerTrigger _damageOnCollideTrigger;

    protected bool _spawning;

    public bool hasSpawnAnimation;

    protected override void Awake(){
        base.Awake();
        // Only looked up when damageOnCollide is set. Die destroys this trigger's object so the
        // dead enemy stops dealing contact damage.
        if (damageOnCollide) _damageOnCollideTrigger = GetComponentInChildren<DamagePlayerTrigger>();
    }

    protected override void UpdateAlive(){
        // While spawning, neither the cooldown nor the base update runs, so the enemy stays inert.
        if (_spawning) return;
        // The cooldown is set at the damage moment but only counts down once the attack timer has
        // run out. With duration 2, damageOnTime 0.7 and cooldown 1, the next attack can start 3
        // seconds after the first at the earliest.
        if (_attackCooldownTimer > 0 && _attackTimer <= 0){ // Si esta en tiempo de cooldown
            _attackCooldownTimer -= Time.deltaTime;
        }
        base.UpdateAlive();
    }
    public override void UpdatePlayerInSight(){
        if (currentAction == CreatureAction.Hit) return;
        base.UpdatePlayerInSight();
        UpdateAttack();
    }

    public override void PlayerJustSighted(){
        base.PlayerJustSighted();
        if (alertSound && _audioSource) _audioSource.PlayOneShot(alertSound);
        if (MusicController.instance) MusicController.instance.QueueMusic(MusicQueue.Combat);
    }

    public virtual void UpdateAttack(){
        if (_attackTimer > 0){ //Si esta atacando
            _attackTimer -= Time.deltaTime;
            if (!_attacked){ //Si no se ha aplicado aun el daño
                // With contact damage and no damageTrigger, the attack is just marked done and the
                // cooldown starts, since damage comes from the collide trigger instead.
                if (damageOnCollide && !damageTrigger){
                    _attacked = true;
                    _attackCooldownTimer = attackCooldown;
                    return;
                }
                if (_attackTimer <= attackDuration - damageOnTime){ // Si el tiempo que ha pasado desde que empezó el ataque es suficiente
                    // The player must still be inside damageTrigger at this instant. A miss still
                    // marks the attack done and starts the cooldown.
                    if (damageTrigger.playerIsPresent && currentAction != CreatureAction.Hit){
                        HitPlayer();
                    }
                    _attacked = true;
                    _attackCooldownTimer = attackCooldown;
                }
            }
        } else { //Si no esta atacando todavia
            if (attackTrigger.playerIsPresent && _attackCooldownTimer <= 0){ // Si el ataque no está en cooldown
                // The direction captured here is what HitPlayer uses when the knockback follows
                // the target vector.
                _vectorToTarget = Player.instance.transform.position - transform.position;
                animator.SetTrigger("Attack");
                _attackTimer = attackDuration;
                _attacked = false;
                animator.SetBool("Attacking", true);
                OnAttack();
            } else {
                if (currentAction != CreatureAction.Fleeing) _vectorToTarget = Player.instance.transform.position - transform.position;
                if (animator){
                    animator.SetBool("Attacking", false);
                }
            }
        }
    }
    public override void PlayerJustOutOfSight(){
        // Clearing the timer ends any attack in progress. _attacked is left as is, because the
        // next attack start resets it.
        _attackTimer = 0f;
        if (animator){
            animator.SetBool("Attacking", false);
        }
        base.PlayerJustOutOfSight();
    }

    public virtual void HitPlayer(){
        if (currentAction == CreatureAction.Dying) return;
        Player.instance.Hurt(damage, damageSource);
        if (knockBack != null && knockBack.active){
            Vector3 force;
            if (knockBack.useVectorToTarget){
                // The force is scaled by 10. For example, a knockBack force of 3 gives an impulse
                // of magnitude 30 before supressY drops the vertical part.
                force = _vectorToTarget.normalized * knockBack.force * 10f;
            }
            else{
                force = knockBack.direction.normalized * knockBack.force * 10f;
            }
            if (knockBack.supressY) force.y = 0;
            Player.instance.rigidbody.AddForce(force, ForceMode.Impulse);
        }
    }
    public override bool Hurt(float amount = 1, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null){
        if (base.Hurt(amount, damageSource, knockBack)){
            // Runs only when the base Hurt returned true and an attack is running. It cancels the
            // attack and clears the cooldown, so the enemy can attack again as soon as the player
            // is in range.
            if (_attackTimer > 0){
                _attacked = false;
                _attackTimer = 0;
                _attackCooldownTimer = 0f;
                animator.SetBool("Attacking", false);
            }
            return true;
        }
        return false;
    }
    public override bool Die(){
        if (_damageOnCollideTrigger){
            Object.Destroy(_damageOnCollideTrigger.gameObject);
        }
        return base.Die();
    }

    public virtual void OnAttack(){
        if (MusicController.instance) MusicController.instance.QueueMusic(MusicQueue.Combat);
    }

    public override void OnIced(){
        base.OnIced();
        if (currentAction == CreatureAction.Frozen && animator){
            animator.SetBool("Attacking", false);
        }
    }

    public virtual void Spawn(float time){
        StartCoroutine(WaitForSpawn(time));
    }

    public virtual IEnumerator WaitForSpawn(float time){
        _spawning = true;
        if (hasSpawnAnimation){
            animator.SetTrigger("Spawn");
            yield return new WaitForSeconds(time);
        } else {
            Vector3 targetScale = transform.localScale;
            // Without a spawn animation, the enemy grows linearly from zero to its original scale.
            // With time 1, it is half size after 0.5 seconds.
            transform.localScale = Vector3.zero;
            float elapsed = 0f;
            while (elapsed < time){
                elapsed += Time.deltaTime;
                transform.localScale = Vector3.Lerp(Vector3.zero, targetScale, elapsed/time);
                yield return null;
            }
        }
        while(MainCamera.instance.inCutscene) yield return new WaitForSeconds(0.25f);
        _spawning = false;
    }
}
