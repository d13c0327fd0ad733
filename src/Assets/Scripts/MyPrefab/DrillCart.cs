/*
 * Moves a cart piece by piece along a chain of TrackPiece objects, on straight lerps or on arcs
 * round curved pieces, and turns it round at the end of the line. MoveAlongTracks, usually fired
 * through moveTrigger, starts a run. Update advances moveTimer, places the cart on the active
 * segment and, once the segment's time is spent, hands over to the next piece or to
 * PrepareToMoveCurved. At the last piece the cart stops, plays its rotate animation for
 * rotateTime, and Flip toggles its direction. The slow, stuck and destroying flags, set from
 * outside, scale speed, halt the cart and drive particles and animator speed.
 */
using UnityEngine;

[SelectionBase]
public class DrillCart : MonoBehaviour {
    /// <summary>
    /// Checked only when the cart is neither moving unhindered nor rotating; Update clears it and
    /// calls MoveAlongTracks.
    /// </summary>
    public bool moveTrigger;
    public float moveTime = 1f;
    public TrackPiece currentTrack;

    [HideInInspector]
    public bool moving;
    [HideInInspector]
    public bool rotating;

    public bool stuck;
    public bool slow;

    public Vector3 startPos = Vector3.zero;
    public Vector3 targetPos = Vector3.zero;

    public float moveTimer;

    public float rotateTime = 2f;
    public float rotateTimer;

    Animator _anim;
    bool backwards;

    ParticleSystem[] _particles;
    GameObject _particleParent;
    bool _particlesEnabled;
    ParticleSystem[] _stuckParticles;
    GameObject _stuckParticleParent;
    bool _stuckParticlesEnabled;

    public bool destroying;

    /// <summary>
    /// Shortens (positive) or lengthens (negative) each segment; MoveAlongTracks sets it to plus or
    /// minus _fastMoveAmount and Update decays it to zero. With moveTime 1, a start of 0.75 makes
    /// the first segment last 0.25 s, and -0.75 makes it 1.75 s.
    /// </summary>
    float _moveTimeModifier = 1f;
    float _fastMoveAmount = 0.75f;
    float _moveResistance = 0.5f;
    public float _stopTimer = 2f;

    AudioSource _audioSource;

    public bool flipOnStart;

    Vector3 _startDir, _endDir;
    float _startRad, _endRad;
    float _midValue = 0.5f;

    Vector3 _curvePoint1, _curvePoint2, _curveEnd;

    float _turnRadius = 0.3f;
    /// <summary>
    /// On a curve followed by another curve, the segment ends at life 1 - 0.36 and the next one
    /// starts with moveTimer at 0.36, cutting across the shared stretch.
    /// </summary>
    float _curveCutoff = 0.36f;

    bool _lastTrackWasCurved;

    /// <summary>
    /// Counts frames with a heading change of 90 degrees or more; the fifth forces an immediate
    /// snap.
    /// </summary>
    int _correctionUpdates;

    void Awake()
    {
        _anim = GetComponentInChildren<Animator>();
        _anim.logWarnings = false;
        _audioSource = GetComponent<AudioSource>();

        Transform particleTransform = transform.Find("DrillParticles");
        if (particleTransform)
        {
            _particleParent = particleTransform.gameObject;
            _particles = _particleParent.GetComponentsInChildren<ParticleSystem>();
            DisableParticles();
        }

        particleTransform = transform.Find("StuckParticles");
        if (particleTransform)
        {
            _stuckParticleParent = transform.Find("StuckParticles").gameObject;
            _stuckParticles = _stuckParticleParent.GetComponentsInChildren<ParticleSystem>();
            DisableStuckParticles();
        }
    }

    /// <summary>
    /// Starts on the TrackPiece nearest the cart; tracks[0] is read unconditionally, so the scene
    /// needs at least one piece.
    /// </summary>
    void Start()
    {
        if (flipOnStart)
        {
            Flip();
            _anim.Play("Drill_Cart_Inactive_Backwards");
        }

        var tracks = FindObjectsOfType<TrackPiece>();
        currentTrack = tracks[0];

        var closestDist = Vector3.Distance(transform.position, tracks[0].transform.position);

        foreach (TrackPiece track in tracks)
        {
            var dist = Vector3.Distance(transform.position, track.transform.position);
            if (dist < closestDist)
            {
                currentTrack = track;
                closestDist = dist;
            }
        }
    }

    void Update()
    {
        if (moving && !stuck)
        {
            float time = Time.deltaTime;

            // Slow movement runs at a quarter of normal speed, or a fifth while destroying; in
            // that case _stopTimer counts down real time and at zero halts the cart for good by
            // marking it stuck.
            if (slow)
            {
                if (!destroying)
                {
                    time /= 4f;
                }
                else
                {
                    time /= 5f;
                    _stopTimer -= Time.deltaTime;
                    if (_stopTimer <= 0f)
                    {

                        moving = false;
                        stuck = true;
                        _anim.SetTrigger("PowerOff");
                        _anim.speed = 1f;
                    }
                }   
            }

            if (currentTrack.IsCurved)
            {
                time *= 0.5f;
            }

            moveTimer += time;

            // Decays toward zero and snaps to exactly 0 once its magnitude drops under 0.01; e.g.
            // 0.75 with deltaTime 0.02 loses 0.0075 this frame.
            if (_moveTimeModifier != 0f)
            {
                float decrement = _moveTimeModifier * _moveResistance * Time.deltaTime;
                _moveTimeModifier -= decrement;

                if ((decrement > 0f && _moveTimeModifier < 0.01f) || (decrement < 0f && _moveTimeModifier > -0.01f))
                {
                    _moveTimeModifier = 0f;
                }
            }


            Vector3 original = transform.position;
            var life = moveTimer / (moveTime - _moveTimeModifier);

            if (!_lastTrackWasCurved)
            {
                transform.position = Vector3.Lerp(startPos, targetPos, life);
            }
            else
            {
                // With _midValue 0.5, mid is 0.25: life 0 to 0.25 runs the straight lead-in to
                // _curvePoint1, 0.25 to 0.75 sweeps the arc round targetPos with interpolated
                // direction and radius, and 0.75 to 1 runs from _curvePoint2 to _curveEnd.
                var mid = (1f - _midValue) / 2f;

                // When another curve follows, the segment is cut off past life 0.64 by forcing
                // moveTimer to the full time, which triggers the hand-over below; the lead-out is
                // skipped for the same reason.
                if (currentTrack.nextTrack && currentTrack.nextTrack.IsCurved && life > 1f - _curveCutoff)
                {
                    moveTimer = moveTime;
                }

                if (life < mid)
                {
                    transform.position = Vector3.Lerp(startPos, _curvePoint1, life / mid);
                }
                else if (life > _midValue + mid)
                {
                    if (currentTrack.nextTrack && currentTrack.nextTrack.IsCurved)
                    {
                        moveTimer = moveTime;
                    }
                    else
                    {
                        transform.position = Vector3.Lerp(_curvePoint2, _curveEnd, (life - (mid + _midValue)) / mid);
                    }
                }
                else
                {
                    var amt = (life - mid) / _midValue;
                    var rad = Mathf.Lerp(_startRad, _endRad, amt);
                    var euler = Vector3.Lerp(_startDir, _endDir, amt).normalized;

                    transform.position = targetPos + (euler * rad);
                }
            }

            Quaternion rot;
            if (!backwards)
            {
                rot = Quaternion.LookRotation(transform.position - original);
            }
            else
            {
                rot = Quaternion.LookRotation(original - transform.position);
            }

            // Small turns are smoothed by moving halfway to the new heading each frame; turns of
            // 90 degrees or more are ignored until the fifth such frame since the last snap, then
            // applied at once.
            if (Quaternion.Angle(transform.rotation, rot) < 90f)
            {
                transform.rotation = Quaternion.Lerp(rot, transform.rotation, 0.5f);
            }
            else
            {
                _correctionUpdates ++;
                if (_correctionUpdates >= 5)
                {
                    transform.rotation = rot;
                    _correctionUpdates = 0;
                }
            }

            // Subtracting the duration instead of zeroing keeps the overshoot, so no time is lost
            // between chained segments.
            if (moveTimer >= moveTime - _moveTimeModifier)
            {
                moveTimer -= moveTime - _moveTimeModifier;

                if (currentTrack.nextTrack)
                {
                    currentTrack.nextTrack.GetNextTrack();
                    if (!currentTrack.nextTrack.IsCurved)
                    {
                        if (_lastTrackWasCurved) //Catch up on the next track index if the last one we looked at was curved
                        {
                            currentTrack = currentTrack.nextTrack;
                            currentTrack.GetNextTrack();
                            if (currentTrack.nextTrack)
                            {
                                currentTrack.nextTrack.GetNextTrack();
                            }
                            _lastTrackWasCurved = currentTrack.IsCurved;
                        }

                        // A curved next piece gets an arc set up; a straight one becomes the new
                        // segment, running from the cart's current position to that piece's
                        // position.
                        if (currentTrack.nextTrack)
                        {
                            if (currentTrack.nextTrack.IsCurved)
                            {
                                PrepareToMoveCurved();
                            }
                            else
                            {
                                currentTrack = currentTrack.nextTrack;
                                currentTrack.GetNextTrack();
                                _lastTrackWasCurved = currentTrack.IsCurved;


                                startPos = transform.position;
                                targetPos = GetTargetPosition(currentTrack);
                                _lastTrackWasCurved = false;
                            }
                        }
                    }
                    else
                    {
                        PrepareToMoveCurved();

                    }

                }
                else
                {
                    // End of the line: stop, snap to the last target and start the rotate
                    // animation; the rotating branch then waits rotateTime and calls Flip.
                    if (!rotating && !destroying)
                    {
                        moving = false;
                        if (_audioSource)
                        {
                            _audioSource.Stop();
                        }

                        moveTimer = 0f;
                        rotating = true;
                        transform.position = targetPos;
                        _anim.SetTrigger("Rotate");
                    }
                }
            }

            if (slow && !destroying)
            {
                if (!_particlesEnabled)
                {
                    EnableParticles();
                }
            }
        }
        else if (rotating && !destroying)
        {
            rotateTimer += Time.deltaTime;
            if (rotateTimer >= rotateTime)
            {
                _anim.ResetTrigger("Rotate");
                Flip();
            }
        }
        else if (moveTrigger)
        {
            moveTrigger = false;
            MoveAlongTracks();
        }

        if (_particlesEnabled)
        {
            if (!slow || !moving)
            {
                DisableParticles();
            }
        }

        if (stuck && !_stuckParticlesEnabled && !destroying)
        {
            EnableStuckParticles();
        }
        else if (!stuck && _stuckParticlesEnabled)
        {
            DisableStuckParticles();
        }

        _anim.SetBool("Moving", moving);
        _anim.SetBool("Rotating", rotating && !destroying);

        if (stuck)
        {
            if (!destroying)
            {
                _anim.speed = 0.5f;
            }
            else
            {
                _anim.speed = 0.3f;
            }
        }
        else
        {
            _anim.speed = 1f;
        }
    }

    /// <summary>
    /// Advances currentTrack onto the curved piece and builds an arc from the piece before it (A)
    /// to the piece after it (B), so the curved piece needs a nextTrack. Of the two axis-mixed
    /// corners C and D, the one nearer the curved piece is the elbow E; the pivot targetPos sits
    /// 30% of the way from the other corner toward E, and the arc ends sit 30% from A and from B
    /// toward E. Example: A (0,0,0), B (10,0,10), curve at (0,0,10) gives E (0,0,10), pivot
    /// (7,0,3), ends (0,0,3) and (7,0,10), both radius 7.
    /// </summary>
    void PrepareToMoveCurved()
    {
        if (_lastTrackWasCurved)
        {
            moveTimer = _curveCutoff;
        }

        Vector3 trackVecA = currentTrack.transform.position;

        currentTrack = currentTrack.nextTrack;
        currentTrack.GetNextTrack();
        _lastTrackWasCurved = currentTrack.IsCurved;




        Vector3 trackVecB = currentTrack.nextTrack.transform.position;
        startPos = transform.position;

        var vecC = new Vector3(trackVecA.x, trackVecA.y, trackVecB.z);
        var vecD = new Vector3(trackVecB.x, trackVecB.y, trackVecA.z);

        Vector3 trackVecE;

        if (DrawingUtilities.DistanceSquared(vecC, currentTrack.transform.position) > DrawingUtilities.DistanceSquared(vecD, currentTrack.transform.position))
        {
            trackVecE = vecD;
            targetPos = Vector3.Lerp(vecC, vecD, _turnRadius);
        }
        else
        {
            trackVecE = vecC;
            targetPos = Vector3.Lerp(vecD, vecC, _turnRadius);
        }


        _curvePoint1 =Vector3.Lerp(trackVecA, trackVecE, _turnRadius);
        _curvePoint2 =Vector3.Lerp(trackVecB, trackVecE, _turnRadius);

        _curveEnd = trackVecB;


        _startDir = (_curvePoint1 - targetPos).normalized;
        _endDir = (_curvePoint2 - targetPos).normalized;

        _startRad = Vector3.Distance(_curvePoint1, targetPos);
        _endRad = Vector3.Distance(_curvePoint2, targetPos);

    }

    /// <summary>
    /// Toggles travel direction, ends the rotation phase and, only when a DrillParticles child
    /// exists, mirrors the emitter and the collider to the other end; the collider change negates
    /// center.z, so 0.4 becomes -0.4.
    /// </summary>
    void Flip()
    {
        backwards = !backwards;

        rotating = false;
        rotateTimer = 0f;

        if (_particleParent)
        {
            var pos = _particleParent.transform.localPosition;
            _particleParent.transform.localPosition = new Vector3(-pos.x, pos.y, -pos.z);

            var collider = GetComponent<BoxCollider>();

            collider.center = collider.center + new Vector3(0f, 0f, collider.center.z * -2f);
        }
    }

    /// <summary>
    /// Resets currentTrack, sets the first segment from its position to the next piece's and
    /// advances currentTrack. With no next piece the cart stays put and moving is cleared again.
    /// The speed modifier is set last, shortening the first segment or, when stuck, lengthening it.
    /// </summary>
    public void MoveAlongTracks()
    {
        currentTrack.Reset();
        currentTrack.GetNextTrack();

        moving = true;

        if (_audioSource)
        {
            _audioSource.Play();
        }

        // A launcher that feeds straight into a curve is skipped, so the first segment begins on
        // the curve piece.
        if (currentTrack.nextTrack && currentTrack.trackType == TrackType.Launcher && currentTrack.nextTrack.IsCurved)
        {
            currentTrack = currentTrack.nextTrack;
        }

        startPos = GetTargetPosition(currentTrack);
        if (currentTrack.nextTrack)
        {
            targetPos = GetTargetPosition(currentTrack.nextTrack);
            currentTrack = currentTrack.nextTrack;
            currentTrack.GetNextTrack();
        }
        else
        {
            moving = false;
            if (_audioSource)
            {
                _audioSource.Stop();
            }
            transform.position = startPos;
        }

        if (!stuck)
        {
            _moveTimeModifier = _fastMoveAmount;
        }
        else
        {
            _moveTimeModifier = -_fastMoveAmount;
        }
    }

    public Vector3 GetTargetPosition(TrackPiece track)
    {
        var pos = track.transform.position;
        return pos;
    }

    public void EnableParticles()
    {
        foreach (ParticleSystem part in _particles)
        {
            part.gameObject.SetActive(true);
            part.Play();
        }
        _particlesEnabled = true;
    }

    public void DisableParticles()
    {
        foreach (ParticleSystem part in _particles)
        {
            part.Stop();
            part.Clear();
            part.gameObject.SetActive(false);
        }
        _particlesEnabled = false;
    }

    public void EnableStuckParticles()
    {
        foreach (ParticleSystem part in _stuckParticles)
        {
            part.gameObject.SetActive(true);
            part.Play();
        }
        _stuckParticlesEnabled = true;
    }

    public void DisableStuckParticles()
    {
        foreach (ParticleSystem part in _stuckParticles)
        {
            part.Stop();
            part.gameObject.SetActive(false);
        }
        _stuckParticlesEnabled = false;
    }

    public void Break()
    {
    }

    public void OnEnable()
    {
        if (flipOnStart)
        {
            _anim.Play("Drill_Cart_Inactive_Backwards");
        }
    }
}
