/*
 * A boss runs as a chain of coroutines. It drops from a hidden height onto a target. If the player
 * stood under it during the drop, it pulls the player in; otherwise it becomes hittable for a
 * while. It then leaps back out of sight and falls again onto wherever the player is at that
 * moment. OnInteraction stops the running phase, subtracts hp and starts either Hit or Clone, and
 * the third Clone ends in the boss's death. Update switches to Freeze when the iceable component
 * reports iced while the boss is hittable. LateUpdate keeps the shadow in step with the boss's
 * height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DLCFinalBoss : InteractableObject
{
    private Animator _animator;

    public SpriteRenderer shadow;

    [Header("Sounds")]
    public AudioSource gibbering;
    public AudioClip suckSound;
    public AudioClip fallSound;
    public AudioClip jumpSound;
    public AudioClip cloneSound;
    public AudioClip die;
    public AudioClip hit;
    public AudioClip freeze;

	/// <summary>
	/// The boss is parked at y = 30 to sit out of play. Start, Jump and Clone move it here, and
	/// Fall descends from here.
	/// </summary>
	const int _hideyHeight = 30;

	public PlayerTriggerPersistent suckerTrigger;
	public DamagePlayerTrigger damageTrigger;
	public EvilStickmanClone stickmanClonePrefab;
    public ParticleSystem deathParticles;

    /// <summary>
    /// Freeze creates the ice cube on the first freeze, parents it to the boss and reuses it on
    /// later freezes.
    /// </summary>
    protected GameObject _iceCube;
    protected Animator _iceCubeAnimator;

    /// <summary>
    /// LateUpdate stores the last height here, so the shadow is recomputed only on frames where y
    /// changed.
    /// </summary>
    private float _lastY = 0;
    /// <summary>
    /// Counts finished Clone calls. The count selects the clone variant, gates the hp thresholds in
    /// OnInteraction and triggers death once it reaches 3.
    /// </summary>
    private int _clonesSpawned = 0;
	private bool _dead = false;
    private bool _frozen = false;

    private IceableBounds _iceable;

    /// <summary>
    /// With 1 damage per normal hit, the thresholds in OnInteraction force clones at hp 6, 3 and 0.
    /// </summary>
    public float hp = 10;

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        _animator = GetComponentInChildren<Animator>();
        _iceable = GetComponentInChildren<IceableBounds>();

		// Moving to the hidden height first makes the opening Fall come straight down onto the
		// placed x and z.
		Vector3 position = transform.position;
		position.y = _hideyHeight;
		transform.position = position;

        UpdateShadow();

        StartCoroutine(Fall(transform.position));
    }

    public IEnumerator Fall (Vector3 target)
    {
        // The landing z is capped at 27; x is used as given.
        if (target.z > 27)
        {
            target.z = 27;
        }

        renderersParent.gameObject.SetActive(true);
        Vector3 aboveTarget = target;
        aboveTarget.y = _hideyHeight;

        // The sucker trigger is live and reset only for the descent, so player presence during
        // this fall alone decides whether Suck follows.
        suckerTrigger.gameObject.SetActive(true);
        suckerTrigger.playerIsPresent = false;

        target.y = 0;

        float time = 0f;
        // The fall lasts 70/60 s, about 1.17 s, and gibbering fades in over the same time.
        float fallTime = 70f / 60;

        audioSource.PlayOneShot(fallSound);

        _animator.Play("DropDown");
        gibbering.volume = 0;

        while (time < fallTime)
        {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(aboveTarget, target, time / fallTime);
            gibbering.volume = time / fallTime;

            yield return null;
        }
        
        gibbering.volume = 1;
        transform.position = target;

        // The flag must be read before the trigger object is disabled.
        bool aboutToSuckPlayer = suckerTrigger.playerIsPresent;

        suckerTrigger.gameObject.SetActive(false);

		if (aboutToSuckPlayer)
        {
            StartCoroutine(Suck());
        }
        else
        {
            // A miss leaves the boss landed, damaging and hittable for 2.25 s. A hit in this
            // window stops this coroutine through OnInteraction.
            damageTrigger.gameObject.SetActive(true);
            _iceable.iced = false;
            enableInteraction = true;
            yield return new WaitForSeconds(2.25f);
            StartCoroutine(Jump());
        }
    }

    public IEnumerator Suck()
    {
        TryThaw();

		enableInteraction = false;
		Player.instance.DisableMovement();

		DrawingManager.instance.CancelCurrentDrawing(gameObject);

        GameScreen.instance.HideGameUI();
        
        GameScreen.instance.heartBar.gameObject.SetActive(true);

        Vector3 playerPosition = Player.instance.transform.position;
        Vector3 bossPosition = transform.position;
		// The pull point is 4 units in +z from the boss, at the player's height.
		bossPosition.y = playerPosition.y;
		bossPosition.z += 4;

        float time = 0f;
        // The pull time equals the distance, capped at 0.33 s. At 2 units away it is 0.33 s; at
        // 0.2 units it is 0.2 s. At 0 distance both pull loops are skipped.
        float suckTime = Mathf.Clamp(Vector3.Distance(playerPosition, bossPosition), 0, 0.33f);

        audioSource.PlayOneShot(suckSound);

        while (time < suckTime)
        {
            time += Time.deltaTime;
            Player.instance.transform.position = Vector3.Lerp(playerPosition, bossPosition, time / suckTime);
            gibbering.volume = 1 - (time / suckTime);
            yield return null;
        }

        _animator.SetBool("Sucking", true);

        // The player takes three 0.5 hits, one per second, for 1.5 damage in total.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1.0f);
            Player.instance.Hurt(0.5f, DamageSource.Evil);
        }

        _animator.SetBool("Sucking", false);

        time = 0f;

        // The player is carried back along the same line to where the pull started.
        while (time < suckTime)
        {
            time += Time.deltaTime;
            Player.instance.transform.position = Vector3.Lerp(bossPosition, playerPosition, time / suckTime);
            gibbering.volume = time / suckTime;
            yield return null;
        }

		Player.instance.EnableMovement();

        GameScreen.instance.ShowGameUI();

        StartCoroutine(Jump());
    }

    public IEnumerator Jump()
    {
        TryThaw();

        _animator.Play("Jump");
		// The damage trigger goes off at take-off, but enableInteraction stays true through the
		// 0.75 s wind-up, so the boss can still be hit then.
		damageTrigger.gameObject.SetActive(false);

        audioSource.PlayOneShot(jumpSound);

        yield return new WaitForSeconds(0.75f);

        enableInteraction = false;
        _iceable.iced = false;

        Vector3 startPosition = transform.position;
		Vector3 targetPosition = startPosition;
		// The boss rises for 0.25 s, hides its renderers, waits 3 s and then falls onto the
		// player's position at that moment.
		targetPosition.y = _hideyHeight;

        float time = 0f;
        float jumpTime = 0.25f;
        while (time < jumpTime)
        {
            time += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, targetPosition, time / jumpTime);
            gibbering.volume = 1 - (time / jumpTime);
            yield return null;
        }

        gibbering.volume = 0;

        transform.position = targetPosition;
        renderersParent.gameObject.SetActive(false);

        yield return new WaitForSeconds(3.0f);

        StartCoroutine(Fall(Player.instance.transform.position));
    }

    public IEnumerator Clone()
    {
        TryThaw();

        enableInteraction = false;

        float time = 0f;
        float timeToPoop = 1.75f;

        _animator.Play("Poop");

        // One frame passes after starting the Poop animation before the clone is spawned.
        yield return null;

        audioSource.PlayOneShot(cloneSound);

        EvilStickmanClone clone = Instantiate(stickmanClonePrefab);
        // The clone stays unaware for about 2 s in total: the 0.25 s fade, then 1.5 s, then 0.25
        // s.
        clone.aware = false;
        clone.health = clone.maxHealth = 6;

        switch (_clonesSpawned)
        {
            case 1:
                clone.drawingType = DrawingType.Friend;
                break;
            case 2:
                clone.drawingDataResource = "Zarp";
                break;
        }

        Vector3 clonePosition = transform.position;
        clonePosition.y = Player.instance.transform.position.y;
        clonePosition.z += 4;
        clone.transform.position = clonePosition;
        _clonesSpawned++;

        while (time < 0.25f)
        {
            time += Time.deltaTime;
            gibbering.volume = 1-(time / 0.25f);
            yield return null;
        }

        yield return new WaitForSeconds(timeToPoop-0.25f);

        yield return new WaitForSeconds(0.25f);

        clone.aware = true;

        // After the first and second clones the boss hides until that clone dies. The third clone
        // takes the death branch instead.
        if (_clonesSpawned < 3)
        {
            Vector3 startPosition = transform.position;
            Vector3 targetPosition = startPosition;
            targetPosition.y = _hideyHeight;

            time = 0f;
            float jumpTime = 0.25f;
            while (time < jumpTime)
            {
                time += Time.deltaTime;
                transform.position = Vector3.Lerp(startPosition, targetPosition, time / jumpTime);

                yield return null;
            }

            transform.position = targetPosition;

            for (int i = 0; i< 3;i++)
            {
                // Only the layer whose index equals the clone count gets weight 1. After the first
                // clone, layer 1 is on and layers 0 and 2 are off.
                _animator.SetLayerWeight(i, (i == _clonesSpawned) ? 1 : 0);
            }

            renderersParent.gameObject.SetActive(false);

            // Polls every 0.5 s. The clone test also ends the wait if the clone object was
            // destroyed.
            while (clone && !clone.isDead)
            {
                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForSeconds(1.0f);

            StartCoroutine(Fall(Player.instance.transform.position));
        }
        else
        {
            // Setting _dead stops Update from starting Freeze. PlayClipAtPoint plays from its own
            // object, so the clip does not depend on this one, which is destroyed 5 s later.
            _dead = true;

            AudioSource.PlayClipAtPoint(die, transform.position);

            renderersParent.SetActive(false);
            Destroy(gibbering.gameObject);
            Destroy(shadow.gameObject);

			deathParticles.gameObject.SetActive(true);

            yield return new WaitForSeconds(5);

            Destroy(gameObject);
        }
    }

    public IEnumerator Hit()
    {
        TryThaw();

        audioSource.PlayOneShot(hit);

        _animator.SetTrigger("Hit");
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(Jump());
    }

    public override void OnInteraction()
    {
        // Stopping first keeps the interrupted phase from reaching its next step.
        StopAllCoroutines();

        if (_frozen)
        {
            hp -= 3;
        }
        else
        {
            hp -= 1;
        }
        
        // && binds tighter than ||, so this reads: hp <= 0, or hp <= 6 with no clones yet, or hp
        // <= 3 with fewer than two. Normal hits take 10 to 6 and force the first clone. A frozen
        // hit from 7 to 4 also forces it.
        if (hp <= 0 || (hp <= 6 && _clonesSpawned < 1 || hp <= 3 && _clonesSpawned < 2))
        {
            StartCoroutine(Clone());
            return;
        }
        else
        {
            StartCoroutine(Hit());
        }
    }

    public override void Update()
    {
        base.Update();

        // Freezing requires the boss to be hittable, alive, not already frozen, and the iceable
        // component to report iced.
        if (enableInteraction && !_dead && !_frozen && _iceable.iced)
        {
            StopAllCoroutines();
            StartCoroutine(Freeze());
            return;
        }
    }

    public void LateUpdate()
    {
        if (transform.position.y != _lastY)
		{
            UpdateShadow();
		}

		_lastY = transform.position.y;
    }

    public void UpdateShadow()
    {
        if (shadow)
        {
            // Shadow size is (30 − y) / 3, clamped to 0..10: 0 at y = 30, 5 at y = 15, 10 at y =
            // 0. Alpha is y / 2, capped at 0.45, so the shadow fades out as the boss touches
            // ground.
            float size = Mathf.Clamp((_hideyHeight - transform.position.y) / 3f, 0, 10);
            shadow.transform.localScale = Vector3.one * size;
            float shadowAlpha = Mathf.Clamp(transform.position.y / 2, 0, 0.45f);
            shadow.color = new Color(0, 0, 0, shadowAlpha);

			Vector3 position = transform.position;
			// The shadow stays just above the ground at the boss's x and z.
			position.y = 0.1f;
            shadow.transform.position = position;
        }
    }

    public IEnumerator Freeze ()
    {
        audioSource.PlayOneShot(freeze);
        
        _frozen = true;

        // The animator is paused while frozen; TryThaw restores speed 1.
        _animator.speed = 0;

        if (!_iceCube)
        {
            _iceCube = Instantiate(DrawingManager.instance.iceCubeObject) as GameObject;
            _iceCube.transform.parent = transform;
            _iceCube.transform.localScale = new Vector3(10, 15, 1);
            _iceCube.transform.localPosition = Vector3.zero;
        }

        if (!_iceCubeAnimator)
        {
            _iceCubeAnimator = _iceCube.GetComponentInChildren<Animator>();
        }

        _iceCubeAnimator.Play("Frozen");

        // The boss stays frozen for 3 s, and hits in that window deal 3 damage. Such a hit stops
        // this coroutine, and the phase it starts thaws the boss through TryThaw.
        yield return new WaitForSeconds(3f);

        TryThaw();

        StartCoroutine(Jump());
    }

    /// <summary>
    /// Does nothing unless frozen. Clearing iced stops Update from refreezing the boss on the next
    /// frame.
    /// </summary>
    public void TryThaw ()
    {
        if (_frozen)
        {
            _animator.speed = 1;
            if (_iceCubeAnimator) _iceCubeAnimator.Play("Melt");

            _frozen = false;

            _iceable.iced = false;
        }
    }
}
