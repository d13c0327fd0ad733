using UnityEngine;
using System.Collections;

/// <summary>
/// States of one hit sequence; Update advances them only while hitting is true, and None is the
/// resting state in which the hand drifts back to its default point.
/// </summary>
public enum GoblinKingArmState
{
	None,
	MovingUp,
	MovingDown,
	IdleShort,
	IdleLong,
	Stuck,
	Clawing,
	Resetting
}

public class GoblinKingArm : MonoBehaviour
{
	public GoblinKingArmState currentState;

	/// <summary>
	/// Setting this flag makes the next Update call Hit toward hitTargetTest using setHandOpen,
	/// then clears it.
	/// </summary>
	public bool hitTrigger;
	public Vector3 hitPosition;
	public Transform hitTargetTest;

	private Vector3 _defaultPoint;
	private Vector3 _startPoint;
	private Vector3 _midPoint;
	private Vector3 _endPoint;
	private Vector3 _clawPoint;

	private float _moveProgress;
	private float _idleTimer;

	/// <summary>
	/// Progress per second for the up and down legs; at 3.2 each leg takes about 0.31 s.
	/// </summary>
	private float _moveSpeed = 3.2f;
	private float _clawSpeed = 1;

	/// <summary>
	/// IdleLong waits this full second before resetting, while IdleShort waits half of it (0.5 s)
	/// before clawing.
	/// </summary>
	private float _idleTime = 1f;
	private float _stuckTime = 3f;
	private float _resetSpeed = 1;

	/// <summary>
	/// The arc peak is raised 10 units above the halfway point, and the claw slides 10 units
	/// outward along x from the impact point.
	/// </summary>
	private float _hitHeight = 10;
	private float _clawDist = 10;

	private bool _isLeft;
	/// <summary>
	/// Makes the whoosh play once per downswing; it is cleared again when the downswing lands.
	/// </summary>
	private bool _isPoundWhoosh;

	public GameObject hand;
    public LockPosition handLock;
    public bool handIsOpen;
    public bool setHandOpen;
	public GameObject closedHandSprite;
	public GameObject openHandSprite;
	public GameObject clawParticles;

	public bool hitting;

	private GoblinKingArmController _controller;
	/// <summary>
	/// Multiplies the reset speed; Reset sets it to 3 so a forced return takes about a third of a
	/// second, and finishing the return sets it back to 1.
	/// </summary>
	private float _resetMod = 1;
	private AudioSource _audioSource;
	private float _volume = 0.75f;
	public AudioClip clawStuck;
	public AudioClip clawSlide;
	public AudioClip clawUnstuck;
	public AudioClip poundWhoosh;
	public AudioClip poundEcho;

	// Use this for initialization
	private void Start ()
	{
		// The hand's starting position is the rest point it returns to after every hit, and its
		// height is the height every hit lands at.
		_defaultPoint = hand.transform.position;

		// The side is decided once by comparing the hand with the parent on x; it sets the claw
		// direction and which stuck trigger fires.
		_isLeft = hand.transform.position.x < transform.parent.position.x;

        handLock = hand.GetComponent<LockPosition>();

	    _controller = GetComponentInParent<GoblinKingArmController>();
		_audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	private void Update ()
	{
        if(hitTrigger)
        {
            hitTrigger = false;
            Hit(hitTargetTest.position, setHandOpen);
        }

        // Each frame closes 10% of the remaining gap, so the hand eases in quickly and then slows
        // as it nears the rest point.
        if (currentState == GoblinKingArmState.None && hand.transform.position != _defaultPoint)
        {
            hand.transform.position = Vector3.Lerp(hand.transform.position, _defaultPoint, 0.1f);
        }

	    if (hitting)
	    {
	        switch(currentState)
	        {
                case GoblinKingArmState.MovingUp:
                    // Each leg counts progress from 0 to 1; on reaching 1 the hand snaps exactly
                    // to the leg's end so any overshoot is not drawn.
                    _moveProgress += Time.deltaTime * _moveSpeed;
                    if(_moveProgress >= 1)
                    {
                        currentState = GoblinKingArmState.MovingDown;
                        _moveProgress = 0;
                        hand.transform.position = _midPoint;
                    }
                    else
                    {
                        hand.transform.position = Vector3.Lerp( _startPoint, _midPoint, UpStep(_moveProgress));
                    }
                    break;

                case GoblinKingArmState.MovingDown:
                    _moveProgress += Time.deltaTime * _moveSpeed;

					if (!_isPoundWhoosh)
					{
						_isPoundWhoosh = true;
						_audioSource.PlayOneShot(poundWhoosh, _volume);
					}

                    if (_moveProgress >= 1)
                    {
                        // An open hand goes on to IdleShort and then Clawing, while a closed fist
                        // goes to IdleLong and then straight back.
                        if(handIsOpen)
                        {
                            currentState = GoblinKingArmState.IdleShort;
							_controller.anim.speed = 1;
							_audioSource.PlayOneShot(clawStuck, _volume);
							_isPoundWhoosh = false;
                        }
                        else
                        {
                            currentState = GoblinKingArmState.IdleLong;
							_audioSource.PlayOneShot(poundEcho, _volume);
							_isPoundWhoosh = false;
                        }
                        _moveProgress = 0;
                        hand.transform.position = _endPoint;
						MainCamera.instance.Shake(1,1);
                    }
                    else
                    {
                        hand.transform.position = Vector3.Lerp( _midPoint, _endPoint, DownStep(_moveProgress));
                    }
                    break;

                case GoblinKingArmState.IdleLong:
                    _idleTimer += Time.deltaTime;
                    if (_idleTimer >= _idleTime)
                    {
                        currentState = GoblinKingArmState.Resetting;
                        _moveProgress = 0;
                        _idleTimer = 0;
                        if (handIsOpen)
                        {
                            SetHandOpen(false);
                        }
						
                    }
                    break;

                case GoblinKingArmState.Resetting:
                    // Interpolates from _endPoint, which Reset overwrites with the hand's current
                    // position, so an early reset starts from wherever the hand is.
                    _moveProgress += Time.deltaTime * _resetSpeed * _resetMod;
                    if(_moveProgress >= 1)
                    {
                        currentState = GoblinKingArmState.None;
                        hitting = false;
                        _moveProgress = 0;
                        hand.transform.position = _defaultPoint;
                        _resetMod = 1;
                    }
                    else
                    {
                        hand.transform.position = Vector3.Lerp( _endPoint, _defaultPoint, Mathf.SmoothStep(0, 1, _moveProgress));
                    }
                    break;

                case GoblinKingArmState.IdleShort:
                    _idleTimer += Time.deltaTime;
                    if (_idleTimer >= (_idleTime / 2))
                    {
                        currentState = GoblinKingArmState.Clawing;
                        _moveProgress = 0;
                        _idleTimer = 0;
						_audioSource.PlayOneShot(clawSlide, 0.9f);
                    }
                    break;

                case GoblinKingArmState.Clawing:
                    _moveProgress += Time.deltaTime * _clawSpeed;
                    if (_moveProgress >= 1)
                    {
                        currentState = GoblinKingArmState.Stuck;
                        _moveProgress = 0;
                        hand.transform.position = _clawPoint;
						MainCamera.instance.Shake(0.5f, 0.5f);
                        // The hand is locked in place while stuck; Reset unlocks it.
                        handLock.locked = true;

						_controller.anim.SetTrigger(_isLeft ? "StuckLeft" : "StuckRight");
                    }
                    else
                    {
                        hand.transform.position = Vector3.Lerp( _endPoint, _clawPoint, _moveProgress);
                    }
                    break;

                // The timer starts at zero here because IdleShort cleared it before clawing; after
                // _stuckTime seconds Reset runs while hitting is still true.
                case GoblinKingArmState.Stuck:
                    _idleTimer += Time.deltaTime;
                    if (_idleTimer >= _stuckTime)
                    {
                        Reset();
						_audioSource.PlayOneShot(clawUnstuck, _volume);
                    }
                    break;
	        }
	    }
	}

    /// <summary>
    /// Does nothing unless a hit is in progress; otherwise it interrupts any state and returns the
    /// hand at triple speed, closing an open hand after 0.25 s.
    /// </summary>
    public void Reset()
    {
        if(hitting)
        {
            _endPoint = hand.transform.position;
            _resetMod = 3;
            currentState = GoblinKingArmState.Resetting;
            _moveProgress = 0;
            _idleTimer = 0;

            handLock.locked = false;

            if (handIsOpen)
            {
                StartCoroutine( SetHandOpenDelay(false, 0.25f));
            }
        }
    }

    public void Hit(Vector3 position, bool openHanded = false)
	{
        setHandOpen = openHanded;

        // An open hand is closed first and then opened again when requested, so the open path in
        // SetHandOpen reruns and restarts the particles.
        if (handIsOpen)
        {
            SetHandOpen(false);
        }

        if (setHandOpen && !handIsOpen)
        {
            SetHandOpen(true);
        }
        hitPosition = position;
	    // The target height is discarded, so with the hand at (0,5,0) and a target of (8,0,0), the
	    // end is (8,5,0), the peak is (4,15,0), and the claw point is (-2,5,0) on the left or
	    // (18,5,0) on the right.
	    hitPosition.y = _defaultPoint.y;
		_startPoint = hand.transform.position;
		_endPoint = hitPosition;
		_midPoint = Vector3.Lerp(_startPoint, _endPoint, 0.5f) + new Vector3(0,_hitHeight, 0);

		if (_isLeft)
        {
            _clawPoint = _endPoint - new Vector3(_clawDist,0,0);;
        }
        else
        {
            _clawPoint = _endPoint + new Vector3(_clawDist,0,0);;
        }

		hitting = true;
		currentState = GoblinKingArmState.MovingUp;
		_idleTimer = 0;
		_moveProgress = 0;
	}

	/// <summary>
	/// Quarter-circle ease-out: at 0.5 it returns about 0.866, so the hand rises fast and slows
	/// near the peak.
	/// </summary>
	private static float UpStep(float progress)
	{
		progress = Mathf.Clamp(progress, 0, 1);

		return Mathf.Sqrt(1f - Mathf.Pow(progress - 1, 2));
	}

	/// <summary>
	/// Quarter-circle ease-in: at 0.5 it returns about 0.134, so the fall accelerates into the
	/// impact.
	/// </summary>
	private static float DownStep(float progress)
	{
		progress = Mathf.Clamp(progress, 0, 1);

		return -Mathf.Sqrt(1f - Mathf.Pow(progress, 2)) + 1;
	}

    private IEnumerator SetHandOpenDelay(bool open, float delay = 0.5f)
    {
        yield return new WaitForSeconds(delay);
        SetHandOpen(open);
    }

    /// <summary>
    /// Swaps the two hand sprites, and when opening, deactivates then reactivates the particles so
    /// they start over each time.
    /// </summary>
    private void SetHandOpen(bool open)
    {
        closedHandSprite.SetActive(!open);
        openHandSprite.SetActive(open);

        if (open)
        {
            clawParticles.SetActive(false);
            clawParticles.SetActive(true);
        }

        handIsOpen = open;
    }

    /// <summary>
    /// Scales only the up and down legs; 2 gives 6.4, about 0.16 s per leg, and the default of 1
    /// restores 3.2.
    /// </summary>
    public void SetSpeed(float newSpeed = 1)
    {
        _moveSpeed = newSpeed * 3.2f;
    }
}
