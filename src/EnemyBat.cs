/*
 * Implements a bat enemy that hangs until it sights the player, turns to face the camera through
 * its Billboard, then dashes at the player. Each frame, Update first sets speed from
 * Player.enemySpeed, which is what base.Update uses. Afterwards it replaces speed with chargeSpeed
 * or the Start-time speed and drives the Flying animation flag. UpdateAlive samples the animator
 * state, which freezes movement during landing and takeoff and holds the attack timer until the
 * attack animation plays. When idle in the default state, ChooseNewAction picks, by weighted
 * chance, either an idle animation or a wander target.
 */
using UnityEngine;

public class EnemyBat : EnemyMoving {
    public float chargeSpeed = 12f;
    public int idleActions;
    public float idleTime = 0.5f;

    public bool disableBillboard = true;

    /// <summary>
    /// Sampled once per UpdateAlive from animator layer 0.
    /// </summary>
    AnimatorStateInfo _currentAnimationState;
    bool _skipMovement;
    bool _attakWait;
    Vector3 _vectorOnAttack;

    bool _flying;
    bool _billBoardTransitioned, _billBoardTransitioning;
    Quaternion _billboardTargetRotation;

    Billboard _billboard;
    IceableCreatureBounds _iceable;
    protected override void Start(){
        base.Start();
        // Keeps the configured speed before Update starts overwriting it each frame.
        _originalSpeed = speed;
        _billboard = GetComponentInChildren<Billboard>();
        _iceable = GetComponentInChildren<IceableCreatureBounds>();
        // The ice bounds are raised 5 units while the bat hangs unrotated. They are reset to zero
        // when the billboard transition completes.
        _iceable.transform.localPosition = new Vector3(0f, 5f, 0f);
        if (!GetComponent<EnemyVatBat>()) animator.Play("InkEnemy_Bat_Hanging");
        // With the billboard disabled, the transition counts as already done, so sighting the
        // player never starts the rotation.
        if (disableBillboard) {
            _billboard.enabled = false;
            _billBoardTransitioned = true;
        }
    }
    protected override void Update(){

        speed = Player.enemySpeed;
        if(_billBoardTransitioning){
            _billboardTargetRotation = _billboard.GetTargetRotation();
            // Lerping by Time.deltaTime eases the turn, slowing it as it nears the target. The
            // absolute dot product is used because q and -q describe the same rotation.
            transform.rotation = Quaternion.Lerp(transform.rotation, _billboardTargetRotation, Time.deltaTime);
            if(Mathf.Abs(Quaternion.Dot(_billboardTargetRotation, transform.rotation)) > 0.99f){
                _billboard.enabled = true;
                _billBoardTransitioned = true;
                _billBoardTransitioning = false;
                _iceable.transform.localPosition = Vector3.zero;
                // Sword interaction is only enabled once the bat has finished turning.
                _swordable.enableInteraction = true;
            }
        }
        base.Update();
        if (_attackCooldownTimer <= 0 && _playerSighted){ // Se ha cumplido el tiempo de cooldown
            speed = chargeSpeed;
            _flying = true;
        } else {
            speed = _originalSpeed;
            _flying = false;
        }

        // If the animator is missing, it is fetched again and the Flying flag is skipped for that
        // frame.
        if (!animator){
            animator = GetComponentInChildren<Animator>();
            return;
        }
        animator.SetBool("Flying", _flying);
    }
    protected override void UpdateAlive(){
        if (animator){
            _currentAnimationState = animator.GetCurrentAnimatorStateInfo(0);
            _skipMovement = _currentAnimationState.IsName("InkEnemy_Bat_Land") || _currentAnimationState.IsName("InkEnemy_Bat_Takeoff");
            _attakWait = !_currentAnimationState.IsName("InkEnemy_Bat_Attack"); // True unless it is attacking

            base.UpdateAlive();
            // Picks a new idle action only when not patrolling, while in the default state, and
            // when at least one weight is positive. _chooseBuffer limits this to once every
            // idleTime seconds.
            if (!_patroling && _currentAnimationState.IsName(defaultStateName) && idleActions + wanderFrequency > 0){
                if (_chooseBuffer > 0){
                    _chooseBuffer -= Time.deltaTime;
                    return;
                }
                ChooseNewAction();
            }
        }
    }
    public override void UpdatePlayerInSight(){
        if (_skipMovement) return;
        base.UpdatePlayerInSight();
    }
    public override void UpdateAttack(){
        if (_attackTimer > 0){ //Si esta atacando
            // The timer is frozen until the animator reaches the attack state, so the dash
            // duration counts from when that animation starts.
            if (_attakWait) return; // Esperar a que termine la animación del principio de ataque
            _attackTimer -= Time.deltaTime;
            Vector3 move = _vectorOnAttack.normalized;

            // Horizontal dash at four times the current speed. For example, a speed of 12 gives 48
            // units per second.
            transform.position += new Vector3(move.x, 0, move.z) * speed * 4f * Time.deltaTime;

            if (!_attacked){ //Si no se ha aplicado aun el daño
                // Unlike the base attack, there is no Hit-action check and no contact-damage
                // shortcut here.
                if (_attackTimer <= attackDuration - damageOnTime){ // Si el tiempo que ha pasado desde que empezó el ataque es suficiente
                    if (damageTrigger.playerIsPresent){
                        HitPlayer();
                    }
                    _attacked = true;
                    _attackCooldownTimer = attackCooldown;
                }
            }
        } else { //Si no esta atacando todavia
             // The direction is refreshed every frame while waiting, then frozen into
             // _vectorOnAttack when an attack starts.
             _vectorToTarget = Player.instance.transform.position - transform.position;
            if (attackTrigger.playerIsPresent && _attackCooldownTimer <= 0){ // Si el ataque no está en cooldown
                animator.SetBool("Flying", true);
                animator.SetBool("Attacking", true);
                _attackTimer = attackDuration;
                _vectorOnAttack = _vectorToTarget;
                _attacked = false;
                OnAttack();
            } else {
                animator.SetBool("Attacking", false);
            }
        }
    }

    public override void UpdatePostMovement(){
        if (!_skipMovement) base.UpdatePostMovement();
    }
    protected override void MoveTowardTarget(){
        if (!_skipMovement) base.MoveTowardTarget();
    }

    public void ChooseNewAction(){
        _chooseBuffer = idleTime;
        // The two counts act as weights. With idleActions 2 and wanderFrequency 3, r is 0 to 4: 0
        // or 1 plays that idle animation (2 in 5), and 2 to 4 wanders (3 in 5).
        int r = Random.Range(0, idleActions + wanderFrequency);
        if (r >= idleActions){
            // The target lies in a square of side wanderRange centred on wanderPosition, at the
            // bat's current height.
            float newPosX = wanderPosition.x + Random.Range(-wanderRange / 2f, wanderRange / 2f);
            float newPosZ = wanderPosition.z + Random.Range(-wanderRange / 2f, wanderRange / 2f);
            targetPosition = new Vector3(newPosX, transform.position.y, newPosZ);
            currentAction = CreatureAction.Wandering;
            animator.SetBool("Moving", true);
        } else {
            animator.SetInteger("NextAction", r);
            animator.SetTrigger("ChooseState");
        }
    }
    public override void PlayerJustSighted(){
        base.PlayerJustSighted();
        if(!_billBoardTransitioned && !_billBoardTransitioning){
            _billBoardTransitioning = true;
        }
        if (FXManager.instance){
            // A negative x scale mirrors the bat, so the alert is placed 5 units to its facing
            // side and 3 units up.
            bool flip = transform.localScale.x < 0f;
            FXManager.instance.Show(FXType.Alert, transform.position + new Vector3(5*(flip ? -1 : 1) , 3, 0), 3f, flip);
        }
    }

    public override void OnIced(){
        // Icing is ignored mid-rotation. The ice cube sits 2 units below once the bat faces the
        // camera, and 4 units above while it still hangs.
        if(_billBoardTransitioning) return;
        if(_billBoardTransitioned){
            iceCubeOffset = new Vector3(0f, -2f, 0f);
            if(_iceCube){
                _iceCube.transform.localPosition = iceCubeOffset;
            }
        } else {
            iceCubeOffset = new Vector3(0f, 4f, 0f);
        }
        base.OnIced();
    }
}
