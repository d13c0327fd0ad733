/*
 * Runs a boss that hides until the player enters its sight trigger, plays an appearance cinematic,
 * then loops through chasing, a fist slam when close, and a triple ink-bolt puke when a chase
 * times out. Each state is a coroutine that starts the next one, and currentAction is the shared
 * flag that a running chase checks to stop itself. Calls to Hurt and Die cancel every running
 * coroutine before starting their own. Bushlings attached through AddBushling slow the chase and
 * change animator layers, and the third one kills the boss. On death it walks back to its start
 * point, places the bushlings, completes the parent puzzle and may grant a no-damage achievement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBushlingBoss : Enemy {
    [Header("Bushling Boss")]
    public Transform fistSlamPoint;
    public Transform inkBoltPoint;
    public InkSpikeRing inkRing;
    public InkSpikeBolt inkBolt1;
    public InkSpikeBolt inkBolt2;
    public InkSpikeBolt inkBolt3;
    public DamagePlayerTrigger damagePlayerTrigger;
    public float speed;
    public float fistSlamDamage = 0.5f;
    public bool defeated;
    public InkTendrils inkTendrils;

    /// <summary>
    /// Horizontal (x only) distance from the body to the fist slam point, measured once in Start;
    /// Chase begins a slam when the player is closer than this on x.
    /// </summary>
    private float _fistSlamRange;
    private Billboard _billboard;
    private bool _moving = false;
    private float _moveDelta;
    private float _minMove;
    private float _facingDelay = 0f;
    private Vector3 _lastPosition;
    private List<DLCBushling> bushlings = new List<DLCBushling>();
    private int _attackingBushlings = 0;
    private int _targetingBushlings = 0;
    private DestroyOneChild _puzzle;
    private Vector3 _startingPosition;
    public bool addBushling = false;
    public Transform bushling1;
    public Transform bushling2;
    public Transform bushling3;
    /// <summary>
    /// Highest player health seen since Appear; any later drop below it marks the fight as
    /// damaging.
    /// </summary>
    private float _playerHealthLimit;
    private bool _playerDamaged = false;

    protected override void Start() {
        base.Start();
        _billboard = base.GetComponentInChildren<Billboard>();
        // Measured before any facing flip, so the value is the same whichever way the sprite faces
        // later.
        _fistSlamRange = Mathf.Abs((transform.position - fistSlamPoint.position).x);
        _puzzle = GetComponentInParent<DestroyOneChild>();
        _startingPosition = transform.position;
        StartCoroutine(WaitEnableSightBounds());
    }

    /// <summary>
    /// Turns the sight trigger on after a one-second delay, so the player can only set off Appear
    /// from then on.
    /// </summary>
    public IEnumerator WaitEnableSightBounds() {
        yield return new WaitForSeconds(1f);
        sightTrigger.gameObject.SetActive(true);
    }

    protected override void UpdateAlive() {
        // Appear sets currentAction to Appearing before its first yield, so this starts at most
        // one Appear.
        if (currentAction == CreatureAction.Hiding && sightTrigger.playerIsPresent) {
            StartCoroutine(Appear());
        }

        _moveDelta = DrawingUtilities.DistanceSquared(_lastPosition, transform.position);
        // Compares squared distances to avoid a square root; with speed 4 and a 0.02 s frame the
        // threshold is 0.01, squared to 0.0001, so slower drift than an eighth of speed does not
        // count as moving.
        _minMove = speed / 8f * Time.deltaTime;
        _minMove *= _minMove; // Square it
        _moving = _moveDelta > _minMove;
        animator.SetBool("Moving", _moving);
        _lastPosition = transform.position;

        SetFacing();

        // Healing raises the baseline, so only health lost below the highest value seen counts as
        // damage.
        if (Player.instance.health > _playerHealthLimit) {
            _playerHealthLimit = Player.instance.health;
        }
        if (Player.instance.health < _playerHealthLimit) {
            _playerDamaged = true;
        }
    }

    /// <summary>
    /// Flips only every 0.66 s to stop rapid turning. Because &amp;&amp; binds tighter than ||,
    /// turning toward a player on the right needs the Chasing state, while turning toward a player
    /// on the left happens in any state.
    /// </summary>
    public void SetFacing() {
        if (_facingDelay > 0) {
            _facingDelay -= Time.deltaTime;
            return;
        }
        _facingDelay = 0.66f;
        var xChange = Player.instance.transform.position.x - transform.position.x;
        if (currentAction == CreatureAction.Chasing && xChange > 0f && transform.localScale.x < 0f ||
            xChange < 0f && transform.localScale.x > 0f) {
            var scale = transform.localScale;
            scale.x = -scale.x;
            transform.localScale = scale;
        }
    }

    /// <summary>
    /// Started by GetBushlingTarget; if the boss is still chasing when the first wait ends,
    /// switching to Guarding makes the running Chase exit, and after a second wait of the same
    /// length a new Chase begins.
    /// </summary>
    public IEnumerator Wait(float time) {
        var elapsed = time;
        while (elapsed > 0) {
            elapsed -= Time.deltaTime;
            yield return null;
        }
        if (currentAction != CreatureAction.Chasing) {
            yield break;
        }
        currentAction = CreatureAction.Guarding;
        yield return new WaitForSeconds(time);
        StartCoroutine(Chase());
    }

    public IEnumerator Chase() {
        Debug.Log("Chasing");
        currentAction = CreatureAction.Chasing;
        var elapsed = 0f;
        var maxTime = 0f;
        // More attached bushlings make the boss slower and shorten the chase, e.g. one bushling
        // gives speed 4 for 4 seconds; for any other count maxTime stays 0, the loop is skipped
        // and Puke starts at once.
        switch (_attackingBushlings) {
            case 0:
                speed = 5f;
                maxTime = 5f;
                break;
            case 1:
                speed = 4f;
                maxTime = 4f;
                break;
            case 2:
                speed = 3f;
                maxTime = 3f;
                break;
        }
        while (elapsed < maxTime) {
            elapsed += Time.deltaTime;
            // Lets Wait, or any other state change, end this chase without stopping the coroutine
            // from outside.
            if (currentAction != CreatureAction.Chasing) {
                yield break;
            }
            var offset = Player.instance.transform.position - transform.position;
            // Flattening y keeps the boss on the ground plane while it follows the player.
            offset.y = 0f;
            offset.Normalize();
            transform.position += offset * speed * Time.deltaTime;
            if (Mathf.Abs(transform.position.x - Player.instance.transform.position.x) < _fistSlamRange &&
                Mathf.Abs(transform.position.z - Player.instance.transform.position.z) < 2f) {
                StartCoroutine(SlamAttack());
                yield break;
            }
            yield return null;
        }
        StartCoroutine(Puke());
    }

    public IEnumerator Hit() {
        Debug.Log("Hit");
        currentAction = CreatureAction.Hit;
        animator.SetTrigger("Hit");
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(Chase());
    }

    public override bool Hurt(float amount = 1f, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null) {
		if (base.Hurt(amount, damageSource, knockBack)) {
            // Hits during the appearance or death sequences do not interrupt them; any other hit
            // cancels the current chase or attack and plays the hit reaction, which then restarts
            // Chase.
            if (currentAction != CreatureAction.Appearing && currentAction != CreatureAction.Dying) {
                StopAllCoroutines();
                StartCoroutine(Hit());
            }
			return true;
		}
		return false;
	}

    public IEnumerator Appear() {
        Debug.Log("Appearing");
        // Sets the baseline for the no-damage achievement check in UpdateAlive.
        _playerHealthLimit = Player.instance.health;
        MusicController.instance.QueueMusic(MusicQueue.Boss);
        currentAction = CreatureAction.Appearing;
        MainCamera.instance.StartCinematic(transform, 0f, true);
        yield return new WaitForSeconds(2f);
        animator.SetTrigger("Appear");
        yield return new WaitForSeconds(5f);
        MainCamera.instance.EndCinematic(true);
        // The contact damage trigger is enabled only after the appearance cinematic ends.
        damagePlayerTrigger.gameObject.SetActive(true);
        StartCoroutine(Chase());
    }

    public IEnumerator Puke() {
        Debug.Log("Puke Attack");
        currentAction = CreatureAction.Attack1;
        animator.SetTrigger("PukeAttack");
        yield return new WaitForSeconds(0.75f);
        MainCamera.instance.Shake(0.25f, 1f);
        inkBolt1.gameObject.SetActive(true);
        // The three bolts spread diagonally at offsets of minus one, zero and plus one on both x
        // and z around inkBoltPoint.
        inkBolt1.transform.position = inkBoltPoint.position - new Vector3(1f, 0f, 1f);
        inkBolt1.Attack();
        inkBolt2.gameObject.SetActive(true);
        inkBolt2.transform.position = inkBoltPoint.position;
        inkBolt2.Attack();
        inkBolt3.gameObject.SetActive(true);
        inkBolt3.transform.position = inkBoltPoint.position + new Vector3(1f, 0f, 1f);
        inkBolt3.Attack();
        yield return new WaitForSeconds(0.25f);
        StartCoroutine(Chase());
    }

    public IEnumerator SlamAttack() {
        Debug.Log("Slam Attack");
        currentAction = CreatureAction.Attack1;
        animator.SetTrigger("SlamAttack");
        yield return new WaitForSeconds(1f);
        MainCamera.instance.Shake(1f, 1f);
        var pos = Player.instance.transform.position;
        // The player is measured at the fist's height, so only the ground distance within 5 units
        // decides the hit.
        pos.y = fistSlamPoint.position.y;
        if (Vector3.Distance(fistSlamPoint.position, pos) < 5f) {
            Player.instance.Hurt(fistSlamDamage, DamageSource.Generic);
        }
        inkRing.gameObject.SetActive(true);
        inkRing.transform.position = fistSlamPoint.position;
        inkRing.Attack();
        yield return new WaitForSeconds(1f);
        StartCoroutine(Chase());
    }

    /// <summary>
    /// Each call moves the count up by one and shows one animator layer for it; the third bushling
    /// calls Die, and counts above three change no layers.
    /// </summary>
    public void AddBushling(DLCBushling bushling) {
        bushlings.Add(bushling);
        _attackingBushlings++;
        switch (_attackingBushlings) {
            case 0:
                animator.SetLayerWeight(1, 0f);
                animator.SetLayerWeight(2, 0f);
                animator.SetLayerWeight(3, 0f);
                break;
            case 1:
                animator.SetLayerWeight(1, 1f);
                animator.SetLayerWeight(2, 0f);
                animator.SetLayerWeight(3, 0f);
                break;
            case 2:
                animator.SetLayerWeight(1, 0f);
                animator.SetLayerWeight(2, 1f);
                animator.SetLayerWeight(3, 0f);
                break;
            case 3:
                animator.SetLayerWeight(1, 0f);
                animator.SetLayerWeight(2, 0f);
                animator.SetLayerWeight(3, 1f);
                Die();
                break;
        }
    }

    public override bool Die() {
        // Prevents a second death sequence once one is running.
        if (currentAction == CreatureAction.Dying) {
            return false;
        }
        currentAction = CreatureAction.Dying;
        if (damagePlayerTrigger) {
            damagePlayerTrigger.gameObject.SetActive(false);
        }
        if (destroyPhysicsOnDeath) {
            if (sightTrigger) {
                Destroy(sightTrigger.gameObject);
            }
            if (collider) {
                Destroy(collider);
            }
            if (rigidbody) {
                Destroy(rigidbody);
            }
        }
        // Cancels any chase or attack so the walk back to the start is not disturbed.
        StopAllCoroutines();
        StartCoroutine(DeathCoroutine());
        return true;
    }

    private IEnumerator DeathCoroutine() {
        defeated = true;
        MainCamera.instance.StartCinematic(transform, 0.6f, true);
        animator.SetBool("Moving", true);
        // Vector3.MoveTowards places the boss exactly on the target when it is within one step, so
        // this exact comparison does end the loop.
        while (transform.position != _startingPosition) {
            transform.position = Vector3.MoveTowards(transform.position, _startingPosition, speed * Time.deltaTime);
            _lastPosition = transform.position;
            SetFacing();
            yield return null;
        }
        DLCManager.instance.SetMusic();
        animator.SetTrigger("Die");
        _billboard.StartCoroutine(_billboard.Disable());
        // Fixed wait matching the length of the death animation before the bushlings are placed.
        var deathClipTime = 1.9416667f;
        yield return new WaitForSeconds(deathClipTime);
        animator.SetBool("Moving", false);
        for (var i = 0; i < bushlings.Count; i++) {
            var bushling = bushlings[i];
            var pos = Vector3.zero;
            // The first three bushlings go to the three marker transforms; any bushling after
            // those keeps Vector3.zero as its position.
            switch (i) {
                case 0:
                    pos = bushling1.transform.position;
                    break;
                case 1:
                    pos = bushling2.transform.position;
                    break;
                case 2:
                    pos = bushling3.transform.position;
                    break;
            }
            pos.y = 0f;
            bushling.transform.position = pos;
            bushling.OnBossDefeat();
        }
        _billboard.enabled = true;
        _puzzle.Complete();
        // Granted only if player health never fell below the baseline set in Appear.
        if (!_playerDamaged) {
            AchievementService.instance.EarnAchievement(GameAchievement.DrawnBelowBushBossNoDamage, true);
        }
        yield return new WaitForSeconds(1f);
        if (_heartSpawner) {
            _heartSpawner.TrySpawnHeart();
        }
        inkTendrils.Hide();
        MainCamera.instance.EndCinematic(true);
    }

    /// <summary>
    /// Gives out the three marker transforms in order, one per call, and returns null after all
    /// three are taken; every call also pauses the chase briefly through Wait.
    /// </summary>
    public Transform GetBushlingTarget() {
        StartCoroutine(Wait(1f));
        switch (_targetingBushlings) {
            case 0:
                _targetingBushlings += 1;
                return bushling1;
            case 1:
                _targetingBushlings += 1;
                return bushling2;
            case 2:
                _targetingBushlings += 1;
                return bushling3;
            default:
                return null;
        }
    }
}
