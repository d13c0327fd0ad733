/*
 * Runs a creature that stays hidden until the player first comes into sight, then plays its appear
 * animation, queues combat music and starts a camera cinematic on its head. Update watches the
 * animator; once it reaches defaultStateName the creature counts as appeared and the cinematic
 * ends, after which the base in-sight logic runs and combat music is requeued every 8 seconds.
 * Separately, the player coming within _warningRange triggers a "Warning" roar that cannot repeat
 * for 10 seconds, and a random idle variant is rolled every 0.75 seconds.
 */
using UnityEngine;

public class EnemyPitRat : Enemy
{
	public string appearStateName;
	public bool appeared;

	private float _musicDelay;
	private float _distanceFromPlayer;
	private float _defaultPickerCounter;
	private float _warningRange = 25f;
	private float _timerRoar;
	private float _timeDuringRoar = 10f;
	private bool _isPlayerWithinWarningRange;
	private bool _isRoar;

	public Transform head;

	public GameObject destroyObjectOnDeath;

	protected override void Start()
	{
		base.Start();
		currentAction = CreatureAction.Hiding;
	}

	public override void PlayerJustSighted()
	{
		base.PlayerJustSighted();
		if (MusicController.instance)
		{
			MusicController.instance.QueueMusic(MusicQueue.Combat);
		}
	}

	public override void UpdatePlayerInSight()
	{
		if (appeared)
		{
			if (_musicDelay > 0)
			{
				_musicDelay -= Time.deltaTime;
			}
			else
			{
				_musicDelay = 8F;
				MusicController.instance.QueueMusic(MusicQueue.Combat);
			}
			base.UpdatePlayerInSight();
		}
		else
		{
			if (currentAction == CreatureAction.Hiding)
			{
				// Runs only from Hiding, so the reveal happens once; setting None lets Update
				// detect the end of the appear animation.
				animator.Play(appearStateName);
				currentAction = CreatureAction.None;
				_swordable.enableInteraction = true;
				MusicController.instance.QueueMusic(MusicQueue.Combat);
				MainCamera.instance.transitionMode = CameraTransitionType.Decelerating;
				MainCamera.instance.StartCinematic(head, new Vector3(3f, 3f, 0f), 0.75f, true, true, true);
			}
		}
	}

	protected override void Update()
	{
		base.Update();
		if (currentAction == CreatureAction.Dying)
		{
			// While dying, the renderers alternate between default and damage colours every 0.1 s.
			_damageFlashCounter -= Time.deltaTime;
			if (_damageFlashCounter <= 0)
			{
				_damageFlashCounter = 0.1F;
				for (int i = 0; i < _renderers.Count; i++)
				{
					if (_renderers[i])
					{
						if (_redFlash)
						{
							_renderers[i].material.color = _defaultColor;
						}
						else
						{
							_renderers[i].material.color = _damageColor;
						}
					}
				}
				_redFlash = !_redFlash;
			}
		}
		if (_defaultPickerCounter > 0f)
		{
			_defaultPickerCounter -= Time.deltaTime;
		}
		else
		{
			_defaultPickerCounter = 0.75f;
			// Integer Random.Range excludes the maximum, so the value is 1, 2 or 3.
			animator.SetInteger("ChooseDefault", Random.Range(1, 4));
		}
		if (currentAction != CreatureAction.Hiding && !appeared)
		{
			if (animator.GetCurrentAnimatorStateInfo(0).IsName(defaultStateName))
			{
				appeared = true;
				MainCamera.instance.EndCinematic(true);
			}
		}
		if (_isRoar)
		{
			UpdateTimerRoar();
		}
		_distanceFromPlayer = Vector3.Distance(transform.position, Player.instance.transform.position);
		if (!_isRoar && _distanceFromPlayer < _warningRange)
		{
			_isRoar = true;
			animator.SetTrigger("Warning");
			animator.SetBool("Idle", false);
		}
	}

	public override bool Die()
	{
		if (destroyObjectOnDeath)
		{
			Destroy(destroyObjectOnDeath);
		}
		MainCamera.instance.EndCinematic(true);
		return base.Die();
	}

	public override bool Hurt(float amount = 1, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
	{
		if (damageSource == DamageSource.InkDestroy)
		{
			// Ink-destroy damage is tripled before the base handles it.
			amount *= 3f;
		}
		if (base.Hurt(amount, damageSource, knockBack))
		{
			if (damageSource == DamageSource.Sword)
			{
				FXManager.instance.Show(FXType.Slash, head.position, 4f, Random.value > 0.5F, null);
			}
			return true;
		}
		return false;
	}

	public override void OnIced()
	{
		// A hidden creature cannot be frozen.
		if (currentAction == CreatureAction.Hiding)
		{
			return;
		}
		base.OnIced();
	}

    public void UpdateTimerRoar()
    {    
        _timerRoar += Time.deltaTime;
        if (_timerRoar >= _timeDuringRoar)
        {
            _timerRoar = 0f;
            _isRoar = false;
            animator.SetBool("Idle", true);
        }
    }
}
