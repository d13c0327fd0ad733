/*
 * Swims a fish in a circle of radius circleDist around one of two anchors in targets, and while
 * the player is in sight launches it in a sine arc to the other anchor. Both sight handlers run
 * UpdateSwimming; UpdatePlayerInSight sets up a jump and UpdateJump advances it, toggling point
 * between 0 and 1 on landing. Ice under the fish first reverses its circling and, if still there
 * after a short timer, freezes it; a frozen fish sinks and its parent object is destroyed. A jump
 * landing on ice kills it, and a "kill" message on the "piranha" channel freezes it.
 */
using UnityEngine;
using System.Collections;

public class EnemyPiranha : Enemy
{
	public Transform[] targets;
	public float circleDist = 3;
	/// <summary>
	/// Fraction of a full turn around the current anchor; 1.0 is 360 degrees.
	/// </summary>
	public float circlePos;

	public float speed = 1;

	public float jumpHeight = 10;
	public float jumpSpeed = 1;

	public int point;
	public bool jumping;
	public bool jumpTrigger;
	public bool isDead;

	private Vector3 _startPos;
	private Vector3 _endPos;
	private float jumpProgress;

	/// <summary>
	/// At 0.25 progress per second, sinking takes 4 seconds.
	/// </summary>
	private float sinkSpeed = 0.25f;
	private float sinkProgress;

	public bool swapDirection;
	private bool _pointIsIce;

	protected override void Start()
	{
		base.Start();
		// Paired with the unsubscribe in OnDestroy.
		Messenger.instance.Subscribe("piranha", OnPiranhaMessage);
	}

    public override void UpdateNoPlayerInSight()
    {
        base.UpdateNoPlayerInSight();
        UpdateSwimming();
    }

	private void UpdateSwimming()
	{
		Vector3 _currentPosition = transform.position;
		animator.SetBool("Attacking", jumping);
		if (jumping)
		{
			UpdateJump();
		}
		else
		{
			if (_iced)
			{
				sinkProgress += Time.deltaTime * sinkSpeed;
				// Runs from the anchor water level down to the depth set in OnIced.
				transform.position = Vector3.Lerp(_startPos, _endPos, sinkProgress);
				if (sinkProgress >= 1F)
				{
					Destroy(transform.parent.gameObject);
				}
			}
			else
			{
                base.UpdateNoPlayerInSight();
                // The factor (-1 + 2 * point) is -1 for anchor 0 and +1 for anchor 1, so the fish
                // circles opposite ways around the two anchors; with speed 1 it completes half a
                // turn in 0.5 s.
                circlePos += Time.deltaTime * speed * (-1f + 2f * point) * ((!swapDirection) ? 1f : -1f);
				transform.position = targets[point].position + Quaternion.Euler(0F, circlePos * 360F, 0F) * Vector3.forward * circleDist;

				// After touching ice the fish reverses and gets 0.5 s; if it is still over ice
				// when that runs out, it freezes.
				if (_iceTimer > 0F)
				{
					_iceTimer -= Time.deltaTime;
					if (_iceTimer <= 0F && Liquids.instance.IsIce(transform.position))
					{
						OnIced();
					}
				}
				else if (Liquids.instance.IsIce(transform.position))
				{
					swapDirection = !swapDirection;
					_iceTimer = 0.5f;
				}
			}
		}
		if (currentAction != CreatureAction.Dying && !_iced)
		{
			Vector3 _directionVector = transform.position - _currentPosition;
			if (_directionVector != Vector3.zero)
			{
				transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(_directionVector), 0.2f);
			}

			float _currentSign;
			Vector3 _currentScale;
			Vector3 _worldPosition = transform.position;
			// Mathf.Sign returns 1 for zero, so a frame with no horizontal motion counts as moving
			// right.
			_currentSign = Mathf.Sign(_worldPosition.x - _currentPosition.x);
			if (_currentSign != Mathf.Sign(animator.transform.localScale.z))
			{
				_currentScale = animator.transform.localScale;
				_currentScale.z = -_currentScale.z;
				animator.transform.localScale = _currentScale;
				_facing = _currentSign == 1 ? Facing.Right : Facing.Left;
			}
		}
	}

	public override void UpdatePlayerInSight()
	{
		base.UpdatePlayerInSight();
		UpdateSwimming();
		if (!_iced)
		{
			if (!jumping)
			{
				// A jump starts after circling at least a tenth of a turn in either direction, or
				// when jumpTrigger is set.
				if (Mathf.Abs(circlePos) >= 0.1f || jumpTrigger)
				{
					swapDirection = false;
					jumpTrigger = false;
					jumping = true;
					_startPos = transform.position;
					// The identity rotation puts the landing spot at circlePos 0 on the other
					// anchor's circle, matching the reset of circlePos below.
					_endPos = targets[(point + 1) % 2].position + Quaternion.Euler(0f, 0F, 0F) * Vector3.forward * circleDist;
					jumpProgress = 0f;
					circlePos = 0f;
					if (Liquids.instance.IsIce(_endPos))
					{
						// An icy landing spot is lifted 3 units, and the fish dies once the jump
						// completes.
						_endPos += new Vector3(0F, 3F, 0F);
						_pointIsIce = true;
					}
				}
			}
		}
	}

    public override void UpdateAttack()
    {
        if (!_iced && damageTrigger.playerIsPresent)
        {
            HitPlayer();
        }
    }
	
	public void UpdateJump()
	{
		jumpProgress += Time.deltaTime * jumpSpeed;
		jumpProgress = Mathf.Clamp(jumpProgress, 0f, 1f);
		// Height is sin(progress * pi) * jumpHeight: with jumpHeight 10 it peaks at +10 at
		// progress 0.5 and is 0 at both ends; the jump lasts 1 / jumpSpeed seconds.
		transform.position = Vector3.Lerp(_startPos, _endPos, jumpProgress) + Vector3.up * Mathf.Sin(jumpProgress * Mathf.PI) * jumpHeight;
		if (jumpProgress >= 1)
		{
			jumping = false;
			point++;
			point %= 2;
			if (_pointIsIce)
			{
				Die();
			}
		}
	}

	public override bool Die()
	{
		if (base.Die())
		{
			animator.SetTrigger("Die");
			damageTrigger.enabled = false;
			Vector3 _currentRotation = transform.rotation.eulerAngles;
			// Turns the body sideways and tilts it 20 degrees, mirrored by the last facing.
			float _sign = _facing == Facing.Right ? 1f : -1f;
			_currentRotation.x = 0;
			_currentRotation.y = 90F * _sign;
			_currentRotation.z = 20F * _sign;
			transform.rotation = Quaternion.Euler(_currentRotation);
			return true;
		}
		return false;
	}

	private Facing _facing;

    private bool _iced;
    private float _iceTimer;

    public override void OnIced()
    {
        // Runs once: snaps to the water level of targets[0] and sets a sink path down to y = -4.
        if (!_iced)
        {
            _iced = true;
            damageTrigger.enabled = false;
            _startPos = transform.position;
            _startPos.y = targets[0].position.y;
            transform.position = _startPos;
            _endPos = _startPos;
            _endPos.y = -4f;
            jumping = false;
        }
    }

    public override void HitPlayer()
    {
        base.HitPlayer();
        // Contact damage is switched off for 1.5 s after each hit.
        StartCoroutine(TemporaryDamageOff());
    }

    public IEnumerator TemporaryDamageOff()
    {
        damageTrigger.enabled = false;
        yield return new WaitForSeconds(1.5f);
        damageTrigger.enabled = true;
    }

	private void OnPiranhaMessage(Message message)
	{
		if (message.message == "kill" && !_iced)
		{
			OnIced();
		}
	}

	private void OnDestroy()
	{
		// Checks that the messenger still exists before unsubscribing.
		if (Messenger.instance)
		{
			Messenger.instance.Unsubscribe("piranha", OnPiranhaMessage);
		}
	}
}
