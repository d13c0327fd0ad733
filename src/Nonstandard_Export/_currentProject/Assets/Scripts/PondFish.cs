/*
 * Controls a carried fish through three stages. While idle, it swims to a random swim point every
 * idleTime seconds. After a "drainpond" message, it swims through drainPoints in order and then
 * enables the fisherman's cutscene trigger. Finally, callbacks make it jump into the fisherman's
 * left hand and later be thrown back toward the pond. Update moves the fish from _startPos to
 * _targetPos over _moveTime whenever _moving is set, and SwimToPoint, StartJump and StartThrow
 * fill those fields. While swimming, it sinks when there is ice ahead and rises once the way is
 * clear.
 */
using UnityEngine;

public class PondFish : CarriedObject {

	public float swimTime = 2f;
	public Transform[] swimPoints;
	public Transform[] drainPoints;
	public float drainTime = 2f;
	public GameObject sprites;
	public AnchoredLineRenderer fishingLine;
	public Transform mouth;
	public NPC fisherman;
	public Transform fishermanHand;
	public float idleTime = 4f;
	public GameObject trail;
	public CutsceneTrigger fishermanCutsceneTrigger;
	public Animator spritesAnim;
	public Animator actorAnim;

	public AudioClip fishPlop;
	public AudioClip fishSplash;
	public AudioClip fishThrow;
	public AudioClip[] fishSwim;

	private float _moveTime;
	private float _moveTimer;
	private bool _moving;
	private Vector3 _startPos;
	private Vector3 _targetPos;
	/// <summary>
	/// Vertical offset added after each frame's lerp: it heads down to about -2 under ice and
	/// climbs back toward zero afterwards.
	/// </summary>
	private float _iceYMod;
	private float _originalY;
	private bool _drainStarted;
	private bool _drainFinished;
	private int _drainIndex;
	private float _idleTimer;
	private bool _jumpStarted;
	private bool _throwStarted;
	private bool _throwFinished;
	private AudioSource _audioSource;

	protected override void Start() {
		if (!actorAnim) Debug.Log("actorAnim needs to be applied in the inspector!");
		if (!spritesAnim) Debug.Log("spritesAnim needs to be applied in the inspector!");
		_audioSource = GetComponent<AudioSource>();
		Messenger.instance.Subscribe("level4", OnMessage);
		// Left matches the activeHand given to the fisherman just before EquipTo when the jump
		// lands.
		hand = Hand.Left;
		// Every swim target uses this starting height, so swims stay level whatever height the
		// target points have.
		_originalY = transform.position.y;
	}

	protected override void Update() {
		if (_moving) {
			float normalizedTime = _moveTimer / _moveTime;
			transform.position = Vector3.Lerp(_startPos, _targetPos, normalizedTime);
			if (_jumpStarted && !_throwStarted) {
				// The sine arc peaks halfway, four units above the straight path, while the fish
				// spins one full turn about Z over the jump.
				float jumpHeight = Mathf.Sin(normalizedTime * Mathf.PI);
				transform.position += Vector3.up * jumpHeight * 4f;
				float angle = 360f * normalizedTime;
				transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, 0f, angle);
				// The fishing line is hidden once the jump passes its midpoint.
				if (normalizedTime > 0.5f && fishingLine.gameObject.activeInHierarchy) {
					fishingLine.gameObject.SetActive(false);
				}
			}
			else {
				// Probes 2.5 units ahead along the travel direction for ice within 0.3; the throw
				// also goes through this branch.
				Vector3 aheadPos = transform.position + (_targetPos - _startPos).normalized * 2.5f;
				bool ice = Liquids.instance.IsIce(aheadPos, 0.3f);
				if (ice) {
					trail.SetActive(false);
					// At 8 units per second, the offset reaches about -2 in roughly a quarter
					// second and then holds there; the trail stays hidden meanwhile.
					if (_iceYMod > -2f) {
						_iceYMod -= Time.deltaTime * 8f;
					}
					transform.position += new Vector3(0f, _iceYMod, 0f);
				}
				else if (_iceYMod < 0f) {
					_iceYMod += Time.deltaTime * 8f;
					transform.position += new Vector3(0f, _iceYMod, 0f);
					// The trail comes back only once the offset has climbed past zero.
					if (_iceYMod > 0f) {
						trail.SetActive(true);
					}
				}
			}
			_moveTimer += Time.deltaTime;
			if (_moveTimer >= _moveTime) {
				_moving = false;
				// A finished jump resets rotations and equips the fish to the fisherman; a
				// finished throw only sets its flag.
				if (_jumpStarted && !_throwStarted) {
					fisherman.activeHand = Hand.Left;
					sprites.transform.localRotation = Quaternion.identity;
					transform.rotation = Quaternion.identity;
					EquipTo(fisherman);
				}
				else if (_throwStarted && !_throwFinished) {
					_throwFinished = true;
				}
			}
			spritesAnim.SetBool("Moving", _moving);
		}
		// not moving
		else {
			// Idle swims happen only before draining; after that, each stop moves on to the next
			// drain point.
			if (!_drainStarted) {
				_idleTimer += Time.deltaTime;
				if (_idleTimer >= idleTime) {
					_idleTimer = 0f;
					Vector3 p = swimPoints[Random.Range(0, swimPoints.Length)].position;
					// Draws again until the point is at least 2 units from the fish, so an idle
					// swim always covers some distance.
					while (Vector3.Distance(p, transform.position) < 2f) {
						p = swimPoints[Random.Range(0, swimPoints.Length)].position;
					}
					SwimToPoint(p, swimTime);
				}
			}
			else {
				// drain starts
				if (!_drainFinished) {
					// Drain already sent the fish to point 0, so each stop steps to the next index
					// first. With 3 points it visits 0, 1 and 2, then reaches index 3, finishes,
					// and enables the cutscene trigger.
					_drainIndex++;
					if (_drainIndex < drainPoints.Length) {
						SwimToPoint(drainPoints[_drainIndex].position, drainTime);
					}
					else {
						_drainFinished = true;
						fishermanCutsceneTrigger.gameObject.SetActive(true);
					}
					// drain finishes
				}
			}
		}
		// After a throw, lowered sprites, such as those placed by MoveSpritesForward or
		// MoveSpritesBackward, rise at 1.5 units per second and are clamped at local y zero.
		if (_throwStarted) {
			Vector3 pos = sprites.transform.localPosition;
			if (pos.y < 0f) {
				sprites.transform.localPosition += new Vector3(0f, Time.deltaTime * 1.5f, 0f);
				if (sprites.transform.localPosition.y > 0f) {
					sprites.transform.localPosition = Vector3.zero;
				}
			}
		}
	}

	private void SwimToPoint(Vector3 p, float time) {
		_moveTimer = 0f;
		_moveTime = time;
		_targetPos = new Vector3(p.x, _originalY, p.z);
		_startPos = transform.position;
		_moving = true;
		// Random.Range with ints excludes the upper bound, so only the first two swim clips can
		// play.
		_audioSource.PlayOneShot(fishSwim[Random.Range(0, 2)]);

		// flip sprite to face direction of travel
		bool spriteFaceRight = sprites.transform.localScale.x > 0f;
		// Positive X scale counts as facing right, and a smaller target x counts as travelling
		// right; the scale is mirrored only when these disagree.
		bool travelRight = _targetPos.x < _startPos.x;
		if (spriteFaceRight != travelRight) {
			sprites.transform.localScale = new Vector3(-1f * sprites.transform.localScale.x, sprites.transform.localScale.y, sprites.transform.localScale.z);
		}
	}

	private void OnMessage(Message m) {
		if (m.message == "drainpond") {
			Drain();
		}
	}

	private void Drain() {
		// The first leg to drainPoints[0] takes swimTime; later legs take drainTime.
		_drainStarted = true;
		SwimToPoint(drainPoints[0].position, swimTime);
	}

	private void OnDestroy() {
		if (Messenger.instance) {
			Messenger.instance.Unsubscribe("level4", OnMessage);
		}
	}

	// ANIMATION CALLBACKS

	public void EnableAnimator () {
		// Gives control back to the actor animator that StartJump turned off.
		actorAnim.enabled = true;
	}

	public void AttachToLine() {
		fishingLine.target = mouth;
	}

	public void StartJump() {
		// The actor animator is turned off so Update's manual jump arc drives the transform. The
		// target is one unit above the fisherman's left hand and three units along -Z from it,
		// reached in 0.75 seconds.
		fishermanHand = fisherman.stickman.leftHandWorld.transform;
		actorAnim.enabled = false;
		_jumpStarted = true;
		_moving = true;
		_startPos = transform.position;
		_targetPos = fishermanHand.position + new Vector3(0f, 1f, -3f);
		_moveTime = 0.75f;
		_moveTimer = 0f;
		trail.SetActive(false);
		sprites.SetActive(true);
		spritesAnim.SetTrigger("Carry");
		_audioSource.PlayOneShot(fishPlop, 1f);
	}

	public void StartThrow() {
		spritesAnim.SetTrigger("Throw");
		// The fish is unequipped and lerps 5 units along +X and -Z, down to y -0.52, over 0.75
		// seconds.
		fisherman.Unequip(false);
		_throwStarted = true;
		_moving = true;
		_startPos = transform.position;
		_targetPos = new Vector3(transform.position.x + 5f, -0.52f, transform.position.z - 5f); // land in pond
		_moveTime = 0.75f;
		_moveTimer = 0f;
		// Clearing the parent keeps the hand's later movement from carrying the fish during the
		// world-space lerp.
		transform.parent = null;
		_audioSource.PlayOneShot(fishThrow, 1f);
	}

	public void MoveSpritesForward() {
		sprites.transform.localPosition = new Vector3(0f, -1.7f, -8f);
		sprites.transform.localScale = Vector3.one * 1.75f;
	}

	public void MoveSpritesBackward() {
		sprites.transform.localPosition = new Vector3(0f, -2f, 0f);
		sprites.transform.localScale = Vector3.one * 2f;
	}

	public void PlaySoundSwim() {
		_audioSource.PlayOneShot(fishSwim[Random.Range(0, 2)], 1f);
	}

	public void PlaySoundSplash() {
		_audioSource.PlayOneShot(fishSplash, 1f);
	}
}
