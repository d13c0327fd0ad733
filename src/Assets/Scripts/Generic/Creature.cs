/*
 * Base behaviour for game creatures, covering health, damage, death, freezing and player sighting,
 * all driven by the currentAction state. Each Update first runs the post-hit aegis window, which
 * applies fading knockback and a red flash. It then sends control to one path: UpdateDead, the
 * dying countdown with optional fade, UpdateFrozen, or UpdateAlive, which picks the sighted or
 * unsighted path. Hurt starts the aegis window and knockback and may call Die; Die switches to
 * Dying, and when the countdown ends DeathComplete sets Dead. OnIced saves the current action
 * before switching to Frozen, and OnThaw restores it once the thaw counter runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class Creature : MonoBehaviour
{
	public Animator animator = null;
	public PlayerTrigger sightTrigger = null;
	public float health = 2.0f;
	public float maxHealth = 2.0f;
	public Vector3 targetPosition = Vector3.zero;
	public CreatureAction currentAction = CreatureAction.None;
	[Tooltip("Neutral Creatures won't run UpdatePlayerInSight")]
	public CreatureAttitude attidude = CreatureAttitude.Neutral;
	public AudioClip deathSound = null;
	public AudioClip[] hurtSound = null;
	public float deathTimer = 2.0f;
	public float fadeOnDeathTime = 0.0f;
	public bool checkLiquids = false;
	[Tooltip("A delay time after a creature gets hurt during which it can't get hurt again")]
	public float aegisTime = 0.5f;
	/// <summary>
	/// Zero turns knockback off entirely: Hurt computes no push and Update moves nothing.
	/// </summary>
	public float knockBackMultiplier = 1.0f;
	/// <summary>
	/// Health must fall strictly more than this below the health at the last hit reaction before
	/// another hurt sound and hit animation play; e.g. health 2 and threshold 1: a hit of 1 leaves
	/// 1, which is not below 2 - 1, so no reaction.
	/// </summary>
	public float hitAnimThreshold = 1.0f;

	[Header("Animation States")]
	public string defaultStateName = "Default";
	/// <summary>
	/// Multiplier on the sight sphere's starting radius while the player is sighted; 1 leaves the
	/// radius untouched.
	/// </summary>
	public float sightedMod = 1.0f;
	public bool destroyOnDeath = true;
	public bool destroyPhysicsOnDeath = true;
	public bool hasFrozenAnimation = false;
	public CreatureAction preFreezeAction = CreatureAction.None;
	public float thawTime = 5.0f;
	/// <summary>
	/// Zero makes OnIced size the ice cube from the collider bounds, and that size is then stored
	/// here.
	/// </summary>
	public Vector3 iceCubeScale = Vector3.zero;
	public Vector2 iceCubeOffset = new Vector2(0, -0.5f);
	public new Rigidbody rigidbody;
	public new Collider collider;
	
	protected float _chooseBuffer = 0;
	protected Vector3 _vectorToTarget = Vector3.zero;
	protected bool _playerSighted = false;
	/// <summary>
	/// Sight sphere radius as read in Start; PlayerJustOutOfSight restores it.
	/// </summary>
	protected float _sightRadius = 0.0f;
	protected AudioSource _audioSource = null;
	protected AnimatorAudio _animatorAudio = null;
	protected HeartSpawner _heartSpawner = null;
	protected List<Renderer> _renderers = null;
	protected float _aegisCounter = 0;
	protected float _damageFlashCounter = 0.0f;
	protected Color _defaultColor = Color.white;
	protected Color _damageColor = new Color32(255, 128, 128, 255);
	protected bool _redFlash = false;
	protected bool _needColorReset = false;
	protected float _lastHitAnimHealth = 0;
	protected GameObject _iceCube = null;
	protected Animator _iceCubeAnimator = null;
	protected bool _shouldThaw = false;
	/// <summary>
	/// Rigidbody kinematic flag saved on freezing so OnThaw can put it back.
	/// </summary>
	protected bool _isKinematicOnThaw = false;
	protected float _thawCounter = 0.0f;
	/// <summary>
	/// Push velocity set by Hurt; Update applies it scaled by the share of the aegis window still
	/// left.
	/// </summary>
	protected Vector3 _hurtKnockback = Vector3.zero;
	protected SwordableCreature _swordable = null;
	protected CreatureMessageOnDeath[] _deathMessages = null;
	public bool sightBlocked = false;

	protected virtual void Awake()
	{
		rigidbody = GetComponent<Rigidbody>();
		collider = GetComponent<Collider>();

		// An animator assigned in the inspector is kept as is; only a found child animator gets
		// its warnings turned off.
		if(animator == null)
		{
			animator = GetComponentInChildren<Animator>();
			if(animator)
			{
				animator.logWarnings = false;
			}
		}

		_animatorAudio = GetComponentInChildren<AnimatorAudio>();
		// Renderers are captured once, so children destroyed later leave null entries until
		// CleanRenderersList runs.
		_renderers = new List<Renderer>(GetComponentsInChildren<Renderer>());
		_swordable = GetComponentInChildren<SwordableCreature>();
		_deathMessages = GetComponents<CreatureMessageOnDeath>();
	}
	
	protected virtual void Start()
	{
		if(sightTrigger)
		{
			SphereCollider sphereCollider = sightTrigger.GetComponent<SphereCollider>();
			if(sphereCollider)
			{
				_sightRadius = sphereCollider.radius;
			}
		}
		_audioSource = GetComponentInChildren<AudioSource>();
		_heartSpawner = GetComponent<HeartSpawner>();
		// The hit-reaction baseline starts at the starting health.
		_lastHitAnimHealth = health;
	}
	
	protected virtual void Update()
	{
		//Manage our aegis timer
		if(_aegisCounter > 0)
		{
			_aegisCounter -= Time.deltaTime;

			if(knockBackMultiplier != 0.0f && currentAction != CreatureAction.Frozen)
				transform.position += (_hurtKnockback * (_aegisCounter / aegisTime)) * Time.deltaTime;

			//Flash the characters color when we are damaged.
			_damageFlashCounter -= Time.deltaTime;
			if(_damageFlashCounter <= 0.0f)
			{
				// Alternates the damage and default colours every 0.1 seconds for as long as the
				// aegis counter runs.
				_damageFlashCounter = 0.1f;
				for(int i = 0; i < _renderers.Count; i++)
				{
					if(_renderers[i])
					{
						if(_redFlash)
							_renderers[i].material.color = _defaultColor;
						else
							_renderers[i].material.color = _damageColor;
					}
				}
				_redFlash = !_redFlash;
			}
		}
		else
		{
			//Reset color if needed
			if(_needColorReset)
			{
				// Colours are restored once, on the first frame after the aegis window ends.
				_needColorReset = false;
				for(int i = 0; i < _renderers.Count; i++)
				{
					if(_renderers[i])
					{
						_renderers[i].material.color = _defaultColor;
					}
				}
			}
			//Reset hit state if needed
			if(currentAction == CreatureAction.Hit)
				currentAction = CreatureAction.None;
		}

		if(currentAction == CreatureAction.Dead)
		{
			UpdateDead();
		}
		else if(currentAction == CreatureAction.Dying)
		{
			deathTimer -= Time.deltaTime;
			// Fading starts when the countdown reaches fadeOnDeathTime and lowers alpha by
			// 1/fadeOnDeathTime per second, so alpha reaches zero with the timer; e.g. deathTimer
			// 2 and fade 1 fade over the last second. Only materials with _Color fade.
			if(deathTimer <= fadeOnDeathTime  && fadeOnDeathTime > 0.0f)
			{
				for(int i = 0; i < _renderers.Count; i++)
				{
					if(_renderers[i])
					{
						if(_renderers[i].material.HasProperty("_Color"))
						{
							Color newColor = _renderers[i].material.color;
							if(newColor.a > 0.0f)
							{
								newColor.a -= Time.deltaTime / fadeOnDeathTime;
								_renderers[i].material.color = newColor;
							}
						}
					}
					else
					{
						Debug.LogError("GameObject " + gameObject.name + " is trying to modify a null renderer." +
						               "You should call CleanRenderersList() when you Destory any of this objects children that have renderers.");
					}
				}
			}
			if(deathTimer <= 0)
			{
				// DeathComplete sets Dead, so this branch runs no more after this.
				DeathComplete();
			}
		}
		else if(currentAction == CreatureAction.Frozen)
		{
			UpdateFrozen();
		}
		else
		{
			UpdateAlive();
		}
	}
	
	protected virtual void CleanRenderersList()
	{
		_renderers.RemoveAll(r => r == null);
	}
	
	protected virtual void UpdateAlive()
	{
		// A neutral attitude, blocked sight, no trigger or an absent player all take the unsighted
		// path, which also ends any current sighting.
		if(!sightBlocked && attidude != CreatureAttitude.Neutral && sightTrigger && sightTrigger.playerIsPresent)
		{
			UpdatePlayerInSight ();
		}
		else
		{
			UpdateNoPlayerInSight ();
		}
	}
	
	protected virtual void UpdateDead()
	{
	}
	
	protected virtual void UpdateFrozen()
	{
		// OnIced sets _shouldThaw only when thawTime is above zero; otherwise the creature stays
		// Frozen here.
		if(_shouldThaw)
		{
			_thawCounter -= Time.deltaTime;
			if(_thawCounter <= 0)
			{
				//End our freeze
				_shouldThaw = false;
				OnThaw();
			}
		}
	}
	
	public virtual void UpdatePlayerInSight()
	{
		// Sighting is edge-triggered: PlayerJustSighted runs once per entry, and
		// UpdateNoPlayerInSight resets the flag.
		if(!_playerSighted)
		{
			_playerSighted = true;
			PlayerJustSighted();
		}
	}
	
	public virtual void PlayerJustSighted()
	{
		if(sightTrigger && sightedMod != 1.0f)
			(sightTrigger.collider as SphereCollider).radius = _sightRadius * sightedMod;
		if(animator)
			animator.SetBool("PlayerSighted", true);
	}
	
	public virtual void UpdateNoPlayerInSight()
	{
		if(_playerSighted)
		{
			_playerSighted = false;
			PlayerJustOutOfSight();
		}
	}
	
	public virtual void PlayerJustOutOfSight()
	{
		if(sightTrigger && sightedMod != 1.0f)
			(sightTrigger.collider as SphereCollider).radius = _sightRadius;
		if(animator)
			animator.SetBool("PlayerSighted", false);
	}
	
	/// <summary>
	/// Returns false and changes nothing while the aegis window runs or health is already at or
	/// below zero; otherwise returns true.
	/// </summary>
	public virtual bool Hurt(float amount = 1.0f, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
	{
		if(_aegisCounter > 0 || health <= 0)
			return false;

		_aegisCounter = aegisTime;
		health -= amount;
		if(health <= 0)
		{
			if(animator)
				animator.SetTrigger("Die");
			health = 0;
			Die();
		}
		else if(health < _lastHitAnimHealth - hitAnimThreshold)
		{
			if(hurtSound.Length > 0 && _audioSource)
			{
				_audioSource.PlayOneShot(hurtSound[Random.Range(0, hurtSound.Length)]);
			}
			// Resets the baseline, so the next reaction needs another drop past the threshold.
			_lastHitAnimHealth = health;
			//Only Hit if we are not frozen
			if(currentAction != CreatureAction.Frozen)
			{
				PlayHitAnim();
				currentAction = CreatureAction.Hit;
			}
		}

		// The flash starts on red, and Update switches it back after 0.1 seconds.
		_needColorReset = true;
		_redFlash = true;
		_damageFlashCounter = 0.1f;
		for(int i = 0; i < _renderers.Count; i++)
		{
			if(_renderers[i])
			{
				_renderers[i].material.color = _damageColor;
			}
		}

		//Do Knockback
		if(knockBackMultiplier != 0.0f)
		{
			// Cleared on every hit, so a hit with no active knockback or no rigidbody leaves no
			// leftover push.
			_hurtKnockback = Vector3.zero;
			if(knockBack != null && knockBack.active && rigidbody)
			{
				if(knockBack.useVectorToTarget)
				{
					// Points straight away from the player; it is normalized after y is removed,
					// so only force and the multiplier set its length.
					_hurtKnockback = transform.position - Player.instance.transform.position;
					if(knockBack.supressY)
						_hurtKnockback.y = 0.0f;
					_hurtKnockback.Normalize();
				}
				else
				{
					// The given direction is not normalized, so its length also scales the push.
					_hurtKnockback = knockBack.direction;
					if(knockBack.supressY)
						_hurtKnockback.y = 0.0f;
				}
				_hurtKnockback *= knockBackMultiplier * knockBack.force;
			}
		}

		if(damageSource == DamageSource.Sword)
		{
			FXManager.instance.Show(FXType.Slash, transform.position, 3.0f, Random.value > 0.5f);
		}

		return true;
	}

	protected virtual void PlayHitAnim()
	{
		if(animator)
			animator.SetTrigger("Hit");
	}

	public virtual bool Die()
	{
		// A second call while Dying returns false, so death effects, heart spawns and messages
		// happen once per dying phase.
		if(currentAction != CreatureAction.Dying)
		{
			// A creature frozen in a spawned ice cube gets its animator restarted and the cube
			// melted before dying.
			if(currentAction == CreatureAction.Frozen && _iceCubeAnimator)
			{
				animator.enabled = true;
				animator.speed = 1;
				_iceCubeAnimator.SetTrigger("Melt");
			}
				
			currentAction = CreatureAction.Dying;
			if(_heartSpawner)
				_heartSpawner.TrySpawnHeart();
			if(_audioSource && deathSound)
				_audioSource.PlayOneShot(deathSound);
			if(_swordable)
				_swordable.enableInteraction = false;

			for(int i = 0; i < _deathMessages.Length; i++)
			{
				_deathMessages[i].SendMessage();
			}
			
			if(animator)
				animator.SetTrigger("Die");

			// Removing the sight trigger, collider and rigidbody stops further sighting and
			// physical contact during the death countdown.
			if(destroyPhysicsOnDeath)
			{
				if(sightTrigger)
					Destroy(sightTrigger.gameObject);
				if(collider)
					Destroy(collider);
				if(rigidbody)
					Destroy(rigidbody);
			}
			return true;
		}
		return false;
	}
	
	public virtual void DeathComplete()
	{
		currentAction = CreatureAction.Dead;
		if(destroyOnDeath)
			Destroy();
	}
	
	public void Destroy()
	{
		Destroy(gameObject);
	}
	
	public virtual void OnInk()
	{
	}
	
	public virtual void OnLava()
	{
	}
	
	public virtual void OnWater()
	{
	}
	
	public virtual void OnIced()
	{
		// Ignored while Player.boyom is set or when dying or dead; a repeat call while frozen
		// restarts the thaw countdown but does not save the pre-freeze state again.
		if(!Player.boyom && currentAction != CreatureAction.Dying && currentAction != CreatureAction.Dead)
		{
			if(thawTime > 0.0f)
			{
				_shouldThaw = true;
				_thawCounter = thawTime;
			}
			
			if(!_iceCube && !hasFrozenAnimation)
			{
				_iceCube = Instantiate(DrawingManager.instance.iceCubeObject) as GameObject;
				_iceCube.transform.parent = transform;
				_iceCube.transform.localPosition = iceCubeOffset;
				_iceCube.transform.localPosition += new Vector3(0, 0, -0.5f);
				// Takes its size from the first box, sphere or capsule collider found; with none
				// of these, the empty bounds give zero x and y. The z scale keeps the prefab's
				// value.
				if(iceCubeScale == Vector3.zero)
				{
					Bounds colliderBounds = new Bounds();
					BoxCollider boxCollider = GetComponent<BoxCollider>();
					SphereCollider sphereCollider = GetComponent<SphereCollider>();
					CapsuleCollider capsuleCollider = GetComponent<CapsuleCollider>();
					if(boxCollider)
						colliderBounds = boxCollider.bounds;
					else if(sphereCollider)
						colliderBounds = sphereCollider.bounds;
					else if(capsuleCollider)
						colliderBounds = capsuleCollider.bounds;
					
					iceCubeScale = _iceCube.transform.localScale;
					iceCubeScale.x = colliderBounds.size.x;
					iceCubeScale.y = colliderBounds.size.y;
				}
				_iceCube.transform.localScale = iceCubeScale;
				
				_iceCubeAnimator = _iceCube.GetComponentInChildren<Animator>();
			}
			
			if(currentAction != CreatureAction.Frozen)
			{
				if(_iceCubeAnimator)
					_iceCubeAnimator.Play("Frozen");
				
				if(rigidbody)
				{
					_isKinematicOnThaw = rigidbody.isKinematic;
					rigidbody.isKinematic = true;
				}
				
				preFreezeAction = currentAction;
				currentAction = CreatureAction.Frozen;
				if(animator)
				{
					if(hasFrozenAnimation)
					{
						animator.SetTrigger("Freeze");
					}
					else
					{
						// With no frozen animation, pausing the animator holds the current pose
						// inside the cube.
						animator.speed = 0.0f;
					}
				}
			}
		}
	}
	
	protected virtual void OnThaw()
	{
		//This transparently works for both animation types (frozen and not)
		if(animator)
			animator.speed = 1;
		
		if(hasFrozenAnimation)
		{
			animator.SetTrigger("Thaw");
		}
		else if(_iceCubeAnimator)
		{
			_iceCubeAnimator.Play("Melt");
		}
		
		if(rigidbody)
			rigidbody.isKinematic = _isKinematicOnThaw;

		// Returns to the action saved in OnIced, such as Wandering or Chasing.
		currentAction = preFreezeAction;
	}
}
