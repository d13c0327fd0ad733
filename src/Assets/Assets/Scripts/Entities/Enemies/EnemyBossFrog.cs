/*
 * Runs a boss frog as a per-frame state machine over CreatureAction values. UpdateAlive first
 * waits out a delay, then advances the current action: falling into the arena, hopping toward the
 * player, leaping high back to its start point, licking with its tongue, or being dragged onto a
 * weather pole. Each frame it also grounds its shadow and turns to face its target.
 * SetCurrentAction resets shared flags and sets up per-action timers and positions. SetNextAction
 * queues an action, and ApplyNextAction switches to it when the current one finishes, but not
 * while Frozen. Freezing hides the tongue and calls the BossFrogController; thawing holds back
 * both actions and contact damage for 1.334 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBossFrog : Enemy
{
    public UnityEngine.Renderer tongueTip;
    public UnityEngine.Renderer tongueAnchor;
    public Transform tongueAnchorPos;

    public WeatherPole weatherPole;
    public List<Transform> pattern1Points;

    public UnityEngine.Renderer renderer;

    public Renderer shadow;
    /// <summary>
    /// Shadow baseline captured in Awake: _shadowY pins the shadow's world height, _shadowBaseDist
    /// is the frog-to-shadow gap at rest, and _lastDistDelta holds the last opacity written, so the
    /// material colour is only rewritten when it changes.
    /// </summary>
    private float _shadowY;
    private Vector3 _shadowScale;
    private float _shadowBaseDist;
    private float _lastDistDelta;

    public float hopCycleTime = 4f; //TIME FROM FIRST LEAP TO THE NEXT
    float _delayCounter = 0f;
    float _delayTime;

    float _hopCycleCounter;
    /// <summary>
    /// Airborne part of each hop cycle. Its first _hopWarmUp seconds are spent in place and the
    /// remaining 0.5 s move along the arc. The hop length is speed times this value.
    /// </summary>
    float _hopPursueTime = 0.58333f;
    float _hopWarmUp = 0.08333f;

    public float speed;

    Vector3 _hopStart;
    Vector3 _hopEnd;

    float _leapCounter = 0f;
    /// <summary>
    /// Total length of the Special1/Special2 leap. The first 44% (1.1 s) rises to _leapMid and the
    /// remaining 1.4 s falls to _originalPosition.
    /// </summary>
    float _leapTime = 2.5f;

    bool _leaping = false;

    bool _landing = false;

    public AudioClip fallSound;

    /// <summary>
    /// Length of the warning phase after a leap, taken from SetCurrentAction's value. Only its last
    /// second samples whether the player stands near the pole.
    /// </summary>
    float _warningTime;
    float _warningCounter = 0f;
    bool _needWarning = false;

    public BossFrogController bossFrogController;

    float _lickCounter = 0f;
    float _lickTime = 0.85f;

    Vector3 _lickStart;
    Vector3 _lickTarget;

    /// <summary>
    /// The lick always reaches this far along the aimed direction, however close the target is.
    /// </summary>
    float _lickMaxDistance = 20f;

    bool _targetWeatherPole = false;

    Vector3 _leapStart;
    /// <summary>
    /// Spawn position recorded in Awake. It is the landing point for every leap and for the
    /// appearing fall, and its y is the floor height that hops snap back to.
    /// </summary>
    Vector3 _originalPosition;
    Vector3 _leapMid;

    bool _fallSoundPlayed = false;

    Vector3 _tongueTipOriginalLocal;

    float _stuckDelayTime;
    float _stuckDelayCounter;


    CreatureAction _nextAction = CreatureAction.None;
    float _nextActionValue = 0f;
    /// <summary>
    /// Makes sure an action's animation trigger fires only once. SetCurrentAction and SetupHop
    /// clear it.
    /// </summary>
    bool _animSet = false;

    float _appearTime = 0f;

    protected override void Awake()
    {
        base.Awake();
        renderer = GetComponent<UnityEngine.Renderer>();

        _originalPosition = transform.position;

        shadow.material.color = new Color(0, 0, 0, 0);
        _shadowY = shadow.transform.position.y;
        _shadowScale = shadow.transform.localScale;
        _shadowBaseDist = Mathf.Abs(this.transform.position.y - this.shadow.transform.position.y);

        _tongueTipOriginalLocal = tongueTip.transform.localPosition;

        // The shadow is taken out of the inherited _renderers list, so whatever the base class
        // does with that list leaves the shadow alone.
        _renderers.Remove(shadow);
    }

    protected override void UpdateAlive()
    {


        if (checkLiquids && Liquids.instance) { Liquids.instance.CheckCollision(this); }

        // Every action waits until _delayCounter reaches _delayTime before it advances, and
        // SetCurrentAction resets the counter. For example, None with value 3 idles 3 seconds
        // before a queued action is applied.
        if (_delayCounter < _delayTime) { _delayCounter += Time.deltaTime; }
        else
        {
            switch (currentAction)
            {
                case CreatureAction.Hiding:
                    break;
                case CreatureAction.Frozen:
                    break;
                case CreatureAction.Appearing:
                    _leapCounter += Time.deltaTime;

                    // Falls from wherever the frog was when Appearing was set (50 units up if it
                    // was Hiding) to _originalPosition over _appearTime seconds.
                    transform.position = Vector3.Lerp(_leapStart, _originalPosition, _leapCounter / _appearTime);

                    if (!_fallSoundPlayed) {
                        _fallSoundPlayed = true;
                        _audioSource.PlayOneShot(fallSound);
                    }

                    // Landing animation starts 0.4 s before arrival, and only once per action
                    // because of _landing.
                    if (_leapCounter > _appearTime - 0.4f && !_landing)
                    {
                        _landing = true;
                        animator.SetTrigger("Land");
                    }

                    // After the fall the frog idles for 3 seconds, then takes any queued action.
                    if (_leapCounter > _appearTime) {
                        animator.SetTrigger("Tell");
                        SetCurrentAction(CreatureAction.None, 3f);
                    }
                    break;
                case CreatureAction.None:
                    if (_nextAction != CreatureAction.None) { ApplyNextAction(); }
                    break;
                case CreatureAction.Chasing:
                    _hopCycleCounter += Time.deltaTime;

                    if (_hopCycleCounter < _hopPursueTime)
                    {
                        if (!_animSet)
                        {
                            _animSet = true;
                            animator.SetTrigger("Hop");

                            collider.enabled = false;
                        }

                        // Hop progress runs from 0 to 1 over the 0.5 s after the warm-up. The sine
                        // adds up to 5 units of height at the midpoint; for example, counter
                        // 0.33333 gives progress 0.25/0.5 = 0.5 and the full +5.
                        if (_hopCycleCounter > _hopWarmUp)
                        {
                            float hopProgress = (_hopCycleCounter - _hopWarmUp) / (_hopPursueTime - _hopWarmUp);
                            Vector3 hopPos = Vector3.Lerp(_hopStart, _hopEnd, hopProgress);
                            hopPos.y += Mathf.Sin(hopProgress * Mathf.PI) * 5;
                            transform.position = hopPos;
                        }
                    }
                    else
                    {
                        // After the airborne phase the frog is snapped to floor height, and a
                        // queued action that differs from Chasing takes over here. Otherwise the
                        // collider comes back on and the next hop starts once hopCycleTime has
                        // passed, which is about 3.4 grounded seconds with the default 4.
                        Vector3 floorPos = transform.position;
                        floorPos.y = _originalPosition.y;
                        transform.position = floorPos;

                        if (!ApplyNextAction())
                        {
                            if (!collider.enabled) { collider.enabled = true; }
                            if (_hopCycleCounter >= hopCycleTime) { SetupHop(); }
                        }
                    }
                    break;
                case CreatureAction.Special1:
                case CreatureAction.Special2:
                    if (!_animSet)
                    {
                        animator.SetTrigger("Leap");
                        _animSet = true;
                    }

                    // Leap phase, started by SetCurrentAction. It rises toward _leapMid and then
                    // falls to _originalPosition. The fall sound plays once, at the turn.
                    if (_leaping)
                    {
                        _leapCounter += Time.deltaTime;

                        float leapDownTime = _leapTime * 0.44f;

                        if (_leapCounter < leapDownTime)
                        {
                            transform.position = Vector3.Lerp(_leapStart, _leapMid, _leapCounter / leapDownTime); 
                        }
                        else
                        {
                            if (!_fallSoundPlayed)
                            {
                                _fallSoundPlayed = true;
                                _audioSource.PlayOneShot(fallSound);
                            }

                            transform.position = Vector3.Lerp(_leapMid, _originalPosition, (_leapCounter - leapDownTime) / (_leapTime - leapDownTime));

                            if (_leapCounter > _leapTime - 0.4f && !_landing)
                            {
                                _landing = true;
                                // The collider, disabled since the leap began, comes back 0.4 s
                                // before touchdown.
                                collider.enabled = true;
                                animator.SetTrigger("Land");
                            }
                        }

                        if (_leapCounter > _leapTime)
                        {
                            Vector3 floorPos = transform.position;
                            floorPos.y = _originalPosition.y;
                            transform.position = floorPos;


                            _leaping = false;
                            _landing = false;
                        }
                    }
                    else if (_needWarning)
                    {
                        _warningCounter += Time.deltaTime;

                        if (_warningCounter > _warningTime - 1f)
                        {
                            // During the last second of a Special1 warning, the lick is marked as
                            // aimed at the pole if the player is within 7.5 units of it. Once set,
                            // the flag stays set until SetCurrentAction clears it.
                            if (!_targetWeatherPole && currentAction == CreatureAction.Special1) { _targetWeatherPole = Vector3.Distance(Player.instance.transform.position, weatherPole.transform.position) < 7.5f; }

                            if (_warningCounter > _warningTime)
                            {
                                _needWarning = false;
                                animator.SetTrigger("Tell");
                                

                                // Only Special1 queues a lick. After a Special2 warning the else
                                // branch below applies whatever was already queued.
                                if (currentAction == CreatureAction.Special1) { SetNextAction(CreatureAction.Attack1); }
                            }
                        }
                    }
                    else if (!_shouldThaw) { ApplyNextAction(); }
                    break;
                case CreatureAction.Attack1:
                    animator.SetBool("Attacking", true);
                    if (!tongueTip.enabled) { tongueTip.enabled = true; }
                    if (!tongueAnchor.enabled) { tongueAnchor.enabled = true; }
                    tongueAnchor.transform.position = tongueAnchorPos.position;

                    _lickCounter += Time.deltaTime;

                    // The tongue goes out and back over _lickTime, so each side takes 0.425 s. Its
                    // renderers hide once the tip is back within 1 unit of the start (sqrMagnitude
                    // < 1).
                    float singleSideTime = _lickTime / 2f;

                    if (_lickCounter < singleSideTime) { tongueTip.transform.position = Vector3.Lerp(_lickStart, _lickTarget, _lickCounter / singleSideTime); }
                    else
                    {
                        tongueTip.transform.position = Vector3.Lerp(_lickTarget, _lickStart, (_lickCounter - singleSideTime) / singleSideTime);
                        if ((tongueTip.transform.position - _lickStart).sqrMagnitude < 1f)
                        {
                            tongueAnchor.enabled = false;
                            tongueTip.enabled = false;
                        }
                    }


                    // A lick aimed at a frozen pole that brings the tip within 1 unit of the
                    // pole's lick point sticks the frog there.
                    if (_targetWeatherPole && weatherPole.frozen && Vector3.Distance(tongueTip.transform.position, weatherPole.lickTarget.position) < 1f)
                    {
                        SetCurrentAction(CreatureAction.Special3);
                    }

                    // When the lick ends, a queued different action takes over. Otherwise the
                    // state is set straight to None without going through SetCurrentAction, so the
                    // delay counter and other per-action state are not reset.
                    if (_lickCounter > _lickTime)
                    {
                        if (!ApplyNextAction())
                        {
                            animator.SetBool("Attacking", false);
                            _nextAction = CreatureAction.None;
                            currentAction = CreatureAction.None;
                        }
                    }
                    break;
                case CreatureAction.Special3:
                    // Pulls the frog along its pinned tongue at 20 units per second. Within 0.25
                    // units it hits the pole and dies. IsDisabled counts Special3, so no other
                    // action can interrupt this.
                    transform.position = Vector3.MoveTowards(transform.position, weatherPole.lickTarget.position, 20f * Time.deltaTime);
                    tongueTip.transform.position = weatherPole.lickTarget.position;
                    tongueAnchor.transform.position = tongueAnchorPos.position;
                    if (Vector3.Distance(transform.position, weatherPole.lickTarget.position) < 0.25f)
                    {
                        weatherPole.OnHit();
                        tongueTip.enabled = false;
                        tongueAnchor.enabled = false;

                        Die();
                    }
                    break;
            }
        }

        // Shadow and facing update every frame, even while an action delay is still running.
        GroundShadow();
        SetFacing();
    }

    /// <summary>
    /// Flips the sign of the x scale whenever it disagrees with the side the target is on: the pole
    /// while stuck, the player otherwise. A zero offset leaves the scale as it is.
    /// </summary>
    public void SetFacing()
    {
        float facing;
        if (currentAction == CreatureAction.Special3) { facing = weatherPole.transform.position.x - transform.position.x; }
        else { facing = Player.instance.transform.position.x - transform.position.x; }
        

        if ((facing > 0 && transform.localScale.x < 0) || (facing < 0 && transform.localScale.x > 0))
        {
            Vector3 localScale = transform.localScale;
            localScale.x = -localScale.x;
            transform.localScale = localScale;
        }
    }

    /// <summary>
    /// Only queues the action. It takes effect when ApplyNextAction runs from None, at the end of a
    /// hop's airborne phase, after a leap and warning, or after a lick.
    /// </summary>
    public void SetNextAction(CreatureAction action, float value = 0)
    {
        _nextAction = action;
        _nextActionValue = value;
    }

    /// <summary>
    /// Switches only when the queued action differs from the current one and the frog is not
    /// Frozen, and returns true in that case. Because of this, a queued Chasing keeps the frog
    /// hopping in place of switching.
    /// </summary>
    public bool ApplyNextAction()
    {
        if (this.currentAction == CreatureAction.Frozen) { return false; }
        if (_nextAction != currentAction)
        {
            SetCurrentAction(_nextAction, _nextActionValue);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Does nothing while dying, dead or stuck to the pole. The value means different things per
    /// action: the idle delay for None, the fall time for Appearing, the start delay for Chasing,
    /// and the warning length for Special1/2.
    /// </summary>
    public void SetCurrentAction(CreatureAction action, float value = 0)
    {
        if (IsDisabled()) { return; }

        tongueAnchor.enabled = false;
        tongueTip.enabled = false;
        _animSet = false;

        // _targetWeatherPole survives only into Attack1, so pole detection during a Special1
        // warning carries into the lick that follows it.
        if (action != CreatureAction.Attack1) { _targetWeatherPole = false; }

        _landing = false;

        currentAction = action;

        _delayCounter = 0f;
        _fallSoundPlayed = false;

        animator.SetBool("Attacking", false);

        switch (currentAction)
        {
            case CreatureAction.None:
                _delayTime = value;
                break;
            case CreatureAction.Hiding:
                // Moves the frog 50 units up out of view; a later Appearing falls from this point.
                this.transform.position +=  new Vector3(0, 50, 0);
                break;
            case CreatureAction.Appearing:
                collider.enabled = false;
                animator.SetTrigger("Leap");
                _animSet = true;
                _leapCounter = 0f;
                _leapStart = this.transform.position;
                _appearTime = value;
                break;
            case CreatureAction.Chasing:
                _delayTime = value;
                SetupHop();
                break;
            case CreatureAction.Special1:
            case CreatureAction.Special2:
                collider.enabled = false;
                _delayTime = 0.5f;
                _leapCounter = 0f;
                _leaping = true;
                _leapStart = this.transform.position;
                // The peak sits 75% of the way toward _originalPosition and 50 units up. For
                // example, start (10,0,0) and origin (0,0,0) give (2.5,50,0).
                _leapMid = Vector3.Lerp(_leapStart, _originalPosition, 0.75f);
                _leapMid.y += 50f;
                _warningCounter = 0;
                _warningTime = value;
                _needWarning = true;
                break;
            case CreatureAction.Attack1:
                _delayTime = 0.25f;
                _lickStart = tongueTip.transform.position;
                Vector3 lickTarget = Player.instance.transform.position;
                // If the player is within 8 units of the pole, the lick aims at the pole's lick
                // point instead and is marked as pole-targeted.
                if (Vector3.Distance(lickTarget, this.weatherPole.transform.position) < 8f) { lickTarget = weatherPole.lickTarget.position; _targetWeatherPole = true; }
                // The tongue always extends _lickMaxDistance along the aimed direction. A target
                // at the tip's own position normalises to a zero vector, so the tongue does not
                // move.
                _lickTarget = _lickStart + ((lickTarget - _lickStart).normalized * _lickMaxDistance);
                _lickCounter = 0f;
                break;
            case CreatureAction.Special3:
                _delayTime = 0.25f;
                animator.SetTrigger("Stuck");
                animator.SetBool("OnPole", true);
                _animSet = true;
                tongueAnchor.enabled = true;
                tongueTip.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Aims a hop of speed × 0.58333 units toward the player, kept at the current height; speed 6
    /// gives 3.5 units. If the landing point falls within 2.5 units of the pole, it is pushed a
    /// further 2.5 units away from the pole, so an end 1 unit from the pole moves to 3.5.
    /// </summary>
    public void SetupHop()
    {
        _hopCycleCounter = 0;
        _hopStart = this.transform.position;
        _hopEnd = _hopStart + ( (Player.instance.transform.position - _hopStart).normalized * (speed * _hopPursueTime) );
        _hopEnd.y = _hopStart.y;

        Vector3 poleXZ = weatherPole.transform.position;
        poleXZ.y = _hopStart.y;
        if (Vector3.Distance(_hopEnd, poleXZ) < 2.5f) {  _hopEnd += (poleXZ - _hopEnd).normalized * -2.5f; _hopEnd.y = _hopStart.y; }

        _animSet = false;
    }

    /// <summary>
    /// Keeps the shadow at its floor height. Opacity is (height − base gap)/4 clamped to 0–0.125,
    /// so it is full from 0.5 units above rest. Scale shrinks by 1/20 per unit of height and
    /// reaches zero at 20, so at the 50-unit leap peak the shadow has no size.
    /// </summary>
    public void GroundShadow()
    {
        Vector3 fixedShadowPos = this.shadow.transform.position;
        fixedShadowPos.y = _shadowY;
        this.shadow.transform.position = fixedShadowPos;

        float heightAboveShadow = Mathf.Abs(this.transform.position.y - this.shadow.transform.position.y);

        float newOpacity = Mathf.Clamp((heightAboveShadow - _shadowBaseDist) / 4.0f, 0, 0.125f);
        if (newOpacity != _lastDistDelta) { this.shadow.material.color = new Color(0, 0, 0, newOpacity); }

        float rawScale = 1f - Mathf.Abs(heightAboveShadow - _shadowBaseDist) / 20f;
        float scaleFactor = Mathf.Clamp(rawScale, 0.0f, 1f);

        this.shadow.transform.localScale = _shadowScale * scaleFactor;

        _lastDistDelta = newOpacity;
    }

    public bool IsDisabled()
    {
        return currentAction == CreatureAction.Dying || currentAction == CreatureAction.Dead || currentAction == CreatureAction.Special3;
    }

    /// <summary>
    /// Hides the tongue and puts its tip back. The action that freezing interrupted is queued
    /// again, except a lick, which is dropped. Contact damage is switched off, and the controller
    /// skips to its leap.
    /// </summary>
    public override void OnIced()
    {
        base.OnIced();

        tongueAnchor.enabled = false;
        tongueTip.enabled = false;
        tongueTip.transform.localPosition = _tongueTipOriginalLocal;

        if (preFreezeAction == CreatureAction.Attack1) { _nextAction = CreatureAction.None; }
        else { _nextAction = preFreezeAction; }
        preFreezeAction = CreatureAction.None;

        _damageOnCollideTrigger.collider.enabled = false;

        if (bossFrogController) { bossFrogController.SkipToLeap(); }
    }

    protected override void OnThaw()
    {
        base.OnThaw();
        StartCoroutine(WaitEnableDamageTrigger());

        // Actions stay held for 1.334 s after thawing, the same wait the coroutine uses before
        // contact damage returns.
        _delayTime = 1.334f;
        _delayCounter = 0f;
    }

    IEnumerator WaitEnableDamageTrigger()
    {
        yield return new WaitForSeconds(1.334f);
        _damageOnCollideTrigger.collider.enabled = true;
    }

    public override void DeathComplete()
    {
        base.DeathComplete();
        if (bossFrogController) { bossFrogController.RemoveDeadFrogs(); }
    }
}
