/*
 * Runs a snake boss fight on top of Enemy's alive update. In the normal phase, the boss creeps
 * toward target while snakeBody sways on Z around the player. The segment renderers pulse on a
 * 1.833 second cycle, and StartHissCharge can interrupt with a wind-up and a dash toward
 * chargePoint. Once isFinalCharge is set, the boss keeps repeating a cycle: line snakeBody up with
 * the player on Z, rear up, lunge along X toward a point tied to the barrel, then fall back.
 * DeathSequence ends the fight, restores the NPCs and swaps boss music for town music.
 */
using System.Collections;
using UnityEngine;

public class SnakeBoss : Enemy {
	public bool isMove;
	public bool isHissCharge;
	public bool isCharge;
	public bool isDead;
	public bool isFinalCharge;
	public bool isRearup;
	public float speedCharge;

	public NPC farmer;
	public NPC scientist;

	public Vector3 chargePoint;
	public Transform target;
	public GameObject snakeBody;
	public SnakeBossKillZone killZone;
	public PlayerTrigger barrel;
	public GameObject[] triggers;
	public Transform cameraFollowPoint;
	public GameObject[] evilBushlings;

	public AudioClip segmentsLoop1;
	public AudioClip segmentsLoop2;
	public AudioClip breathIntro;
	public AudioClip impactPlayer;

	public MovingTileLineRenderer[] snakeParts;
	public SnakeSection snakeSection;
	public LocalLineInstantiator snakeInstantiator;

	private PageFragments _pageFragments;

	private Vector3 _playerPosition;
	private Vector3 _swayPointUp;
	private Vector3 _swayPointDown;
	private Vector3 _swayPointMiddle;
	private Vector3 _fallbackPoint;
	private Vector3 _finalChargeHorizontal;
	private Vector3 _finalChargeVertical;
	private Vector3 _pageFragmentsPoint;

	private float _distanceFromSwayMiddle;
	private float _distanceCameraTarget;
	private float _moveTimer;
	private float _speedSway;
	private float _swayPosition;
	private float _timerFinalRearup;
	private float _timerSegmentsMove;

	private float _speedForward = 2f;
	private float _speedFallback = 10f;
	private float _swayRadius = 10f;
	private float _swayRangeLess = 0.5f;
	private float _swayRangeGreater = 19.5f;
	private float _timeDuringFinalRearup = 2f;
	private float _timeDuringSegmentsMove = 1.833f;

	private bool _isSwayingUp;
	private bool _setFinalChargeTarget;
	private bool _inRangeVertical;
	private bool _isSegmentsMove;
	private bool _destroyBushlings;

	protected override void Start() {
		base.Start();

		// Puts target on the boss's y and z, so the forward move in the normal phase runs only
		// along X.
		target.position = new Vector3(target.position.x, transform.position.y, transform.position.z);
		// Fixed once here, so every charge aims at this same world point rather than 15 units from
		// wherever the boss is at the time.
		chargePoint = new Vector3(transform.position.x + 15f, target.position.y, target.position.z);

		speedCharge = 15f;
		// _distanceFromSwayMiddle is still zero here, so the sway speed starts at zero until
		// UpdateAlive sets it to 10 × 1.25 = 12.5.
		_speedSway = _distanceFromSwayMiddle * 1.25f / 1f;
		_audioSource = GetComponent<AudioSource>();
		_pageFragments = GetComponentInChildren<PageFragments>();
		if (_pageFragments) {
			_pageFragments.gameObject.SetActive(false);
		}
		// The trigger colliders stay off until StartWakeUp turns them on.
		for (int i = 0; i < triggers.Length; i++) {
			triggers[i].GetComponent<Collider>().enabled = false;
		}
	}

	protected override void UpdateAlive() {
		if (isMove && !isDead && !isHissCharge) {
			_playerPosition = Player.instance.transform.position;
			// The sway band spans 20 units on Z, centred on the player. _swayPosition measures the
			// distance from its upper end, so the sway reverses within 0.5 of either end.
			_swayPointUp = new Vector3(snakeBody.transform.position.x, snakeBody.transform.position.y, _playerPosition.z + _swayRadius);
			_swayPointDown = new Vector3(snakeBody.transform.position.x, snakeBody.transform.position.y, _playerPosition.z - _swayRadius);
			_swayPointMiddle = Vector3.Lerp(_swayPointUp, _swayPointDown, 0.5f);
			_swayPosition = Vector3.Distance(snakeBody.transform.position, _swayPointUp);
			_distanceFromSwayMiddle = Vector3.Distance(snakeBody.transform.position, _swayPointMiddle);
			_speedSway = _swayRadius * 1.25f / 1f;

			// if not in the phase of the boss fight with final charge
			if (!isFinalCharge) {
				_timerSegmentsMove += Time.deltaTime;
				// In each 1.833 second cycle, the first frame before 1.35 seconds plays the loop
				// sound and turns segment movement on; from 1.35 seconds until the reset, the
				// segments hold still.
				if (!_isSegmentsMove && _timerSegmentsMove >= 0f && _timerSegmentsMove < 1.35f) {
					_isSegmentsMove = true;
					_audioSource.PlayOneShot(segmentsLoop1, 1f);
				}
				else if (_isSegmentsMove && _timerSegmentsMove >= 1.35f) {
					_isSegmentsMove = false;
				}
				if (_timerSegmentsMove >= _timeDuringSegmentsMove) {
					_timerSegmentsMove = 0f;
				}

				foreach (MovingTileLineRenderer line in snakeParts) {
					line.move = _isSegmentsMove;
				}

				// move forwards
				transform.position = Vector3.MoveTowards(transform.position, target.position, _speedForward * Time.deltaTime);

				// handling sway on Z
				if (_isSwayingUp) {
					// Climbs toward the upper point until within 0.5 of it, then switches to the
					// lower point, which it follows until more than 19.5 from the upper one.
					if (_swayPosition >= _swayRangeLess) {
						snakeBody.transform.position = Vector3.MoveTowards(snakeBody.transform.position, _swayPointUp, _speedSway * Time.deltaTime);
					}
					else {
						_isSwayingUp = !_isSwayingUp;
					}
				}
				else {
					if (_swayPosition <= _swayRangeGreater) {
						snakeBody.transform.position = Vector3.MoveTowards(snakeBody.transform.position, _swayPointDown, _speedSway * Time.deltaTime);
					}
					else {
						_isSwayingUp = !_isSwayingUp;
					}
				}
			}
			else {
				// if vertical charge position hasn't been set at all
				if (!_setFinalChargeTarget) {
					// First frame of a final-charge cycle: trigger the rear-up, take the player's
					// Z, and stop the segments.
					_setFinalChargeTarget = true;
					animator.SetTrigger("Rearup");
					_finalChargeVertical = new Vector3(snakeBody.transform.position.x, snakeBody.transform.position.y, Player.instance.transform.position.z);

					foreach (MovingTileLineRenderer line in snakeParts) {
						line.move = false;
					}
				}
				// perform move on Z axis to be in line with player
				else if (!_inRangeVertical) {
					// Counts as lined up within one unit of the player's Z; until then, the
					// player's Z is sampled again each frame and snakeBody chases it at
					// speedCharge.
					if (_finalChargeVertical.z + 1f > snakeBody.transform.position.z) {
						if (_finalChargeVertical.z - 1f < snakeBody.transform.position.z) {
							isRearup = true;
							_inRangeVertical = true;

							// set up the new point for horizontal move for the front of the boss
							if (barrel) {
								// The lunge goal lies 45 units short of the barrel on X, and the
								// fallback 50 units short, both at the boss's own y and z.
								_finalChargeHorizontal = new Vector3(barrel.transform.position.x - 45f, transform.position.y, transform.position.z);
								_fallbackPoint = new Vector3(barrel.transform.position.x - 50f, transform.position.y, transform.position.z);

								// For gameplay purposes, if the player is not in the place
								// where the barrel should be, then the game is lost.
								// This measure is to prevent the player from taking a min
								// by going to the right and coming to satisfy the condition

								if (barrel.playerIsPresent) {
									// Example: with the barrel at x 100, the fallback is x 50, so
									// a boss at x 60 with the player on the barrel starts
									// DeathSequence instead of attacking.
									if (transform.position.x >= _fallbackPoint.x) {
										StartCoroutine(DeathSequence());
									}
									else {
										animator.SetBool("Attack", true);
									}
								}
								else {
									animator.SetBool("Attack", true);
								}
							}
						}
						else {
							_finalChargeVertical = new Vector3(snakeBody.transform.position.x, snakeBody.transform.position.y, Player.instance.transform.position.z);
							snakeBody.transform.position = Vector3.MoveTowards(snakeBody.transform.position, _finalChargeVertical, speedCharge * Time.deltaTime);
						}
					}
					else {
						_finalChargeVertical = new Vector3(snakeBody.transform.position.x, snakeBody.transform.position.y, Player.instance.transform.position.z);
						snakeBody.transform.position = Vector3.MoveTowards(snakeBody.transform.position, _finalChargeVertical, speedCharge * Time.deltaTime);
					}
				}
				// once you reach the Z axis, make the final charge on the X
				else {
					// The lunge lasts 2 seconds at speedCharge 15, covering up to 30 units, before
					// the Attack bool clears.
					if (isRearup) {
						transform.position = Vector3.MoveTowards(transform.position, _finalChargeHorizontal, speedCharge * Time.deltaTime);
						_timerFinalRearup += Time.deltaTime;

						if (_timerFinalRearup >= _timeDuringFinalRearup) {
							_timerFinalRearup = 0f;
							isRearup = false;
							animator.SetBool("Attack", false);
						}
					}
					else {
						// Retreats at 10 units per second to the fallback X, then clears both
						// flags so the next frame starts a new rear-up cycle.
						if (transform.position.x > _fallbackPoint.x) {
							transform.position = Vector3.MoveTowards(transform.position, _fallbackPoint, _speedFallback * Time.deltaTime);
						}
						else {
							_setFinalChargeTarget = false;
							_inRangeVertical = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Deals 50 generic damage, with an impact sound, only while the player is inside the kill
	/// zone.
	/// </summary>
	public void CheckKillZone() {
		if (killZone.inKillZone) {
			_audioSource.PlayOneShot(impactPlayer, 1f);
			Player.instance.Hurt(50f, DamageSource.Generic);
		}
	}

	/// <summary>
	/// Setting isDead halts UpdateAlive's movement and makes StartHissCharge do nothing from here
	/// on.
	/// </summary>
	public IEnumerator DeathSequence() {
		isDead = true;

		animator.SetTrigger("Eat");

		foreach (MovingTileLineRenderer line in snakeParts) {
			line.move = false;
		}

		// A destroyed Unity object tests false, so the sequence waits here until the barrel is
		// gone.
		while (barrel) {
			yield return null;
		}

		farmer.SetStickman(StickmanVariant.Angry, true);
		scientist.SetStickman(StickmanVariant.Angry, true);
		yield return new WaitForSeconds(1.3f);

		if (_pageFragments) {
			_pageFragments.gameObject.SetActive(true);
			_pageFragments.transform.parent = null;
			_pageFragments.transform.rotation = Quaternion.identity;
			_pageFragmentsPoint = new Vector3(killZone.transform.position.x + 4f, -1.4f, _pageFragments.transform.position.z);
			_distanceCameraTarget = Vector3.Distance(_pageFragments.transform.position, _pageFragmentsPoint);
			// MoveTowards lands exactly on the target point, so this 80 units-per-second flight
			// ends once the fragments arrive 4 units past the kill zone, at y -1.4.
			while (_distanceCameraTarget > float.Epsilon) {
				_pageFragments.transform.position = Vector3.MoveTowards(_pageFragments.transform.position, _pageFragmentsPoint, 80f * Time.deltaTime);
				_distanceCameraTarget = Vector3.Distance(_pageFragments.transform.position, _pageFragmentsPoint);
				yield return null;
			}
		}

		yield return new WaitForSeconds(1f);

		// Made kinematic so physics no longer moves the body once the fight is over.
		snakeBody.GetComponent<Rigidbody>().isKinematic = true;

		farmer.speechTrigger.ignore = false;
		farmer.speechTrigger.useIdleText = true;
		farmer.SetStickman(StickmanVariant.Happy, true);
		scientist.speechTrigger.ignore = false;
		scientist.speechTrigger.useIdleText = true;
		scientist.SetStickman(StickmanVariant.Happy, true);

		snakeSection.Fade();
		// The boss music is dequeued a second before town music is queued.
		MusicController.instance.DequeueMusic(MusicQueue.Boss);

		yield return new WaitForSeconds(1f);

		MusicController.instance.QueueMusic(MusicQueue.Town);
	}

	/// <summary>
	/// Enables the trigger colliders on every call, but destroys the bushlings only on the first
	/// call, guarded by _destroyBushlings.
	/// </summary>
	public void StartWakeUp() {
		animator.SetTrigger("WakeUp");
		animator.SetTrigger("Roar");
		farmer.SetStickman(StickmanVariant.Scared, true);
		scientist.SetStickman(StickmanVariant.Scared, true);
		if (Letterbox.instance) {
			Letterbox.instance.FadeFromBlack();
		}
		for (int i = 0; i < triggers.Length; i++) {
			triggers[i].GetComponent<Collider>().enabled = true;
		}
		if (!_destroyBushlings) {
			_destroyBushlings = true;
			for (int i = 0; i < evilBushlings.Length; i++) {
				Destroy(evilBushlings[i]);
			}
		}
	}

	public void StartMoving() {
		isMove = true;
	}

	/// <summary>
	/// Calls made after death are ignored, so no charge follows the death sequence.
	/// </summary>
	public void StartHissCharge() {
		if (isDead) return;

		StartCoroutine(HissChargeSequence());
	}

	public IEnumerator HissChargeSequence() {
		// While isHissCharge is set, UpdateAlive skips all movement, leaving the coroutine in sole
		// control.
		isHissCharge = true;
		isMove = false;

		animator.SetTrigger("Charge");
		animator.SetBool("Move", false);

		yield return new WaitForSeconds(1.25f);

		// During the final-charge phase, only the 1.25 second wind-up plays, with no dash.
		if (!isFinalCharge) {
			isCharge = true;
			float finalChargeTime = 0f;
			float distanceTargetCharge = Vector3.Distance(transform.position, chargePoint);

			// The dash lasts 1.25 seconds but moves only while more than 0.5 from chargePoint; at
			// 15 units per second, it covers at most 18.75 units.
			while (finalChargeTime < 1.25f) {
				finalChargeTime += Time.deltaTime;
				if (distanceTargetCharge >= 0.5f) {
					transform.position = Vector3.MoveTowards(transform.position, chargePoint, speedCharge * Time.deltaTime);
					distanceTargetCharge = Vector3.Distance(transform.position, chargePoint);
				}
				yield return null;
			}

			isCharge = false;
			isMove = true;

			animator.SetBool("Move", true);
		}

		isHissCharge = false;
	}
}
