/*
 * Makes a hand-drawn egg that, once completed, waits briefly and then picks a fate: Spotted if it
 * lies in a snake zone, Shaking and then Hatching if it lies in a nest, and otherwise Rotting.
 * Complete builds two white fill meshes from the outline points, spawns an effect object linked
 * back to the egg and publishes an "egg" message. Update runs the state machine each frame. When
 * shaking ends, SetupHatching splits the outline at mid-height into top and bottom lines, hands
 * the top half to a new physics body and spawns a creature at the nest. UpdateLines then draws
 * each half with its own transform, and Eat can pull all pieces toward a mouth point at any stage.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Update moves an egg from None to Spotted, Shaking or Rotting, and from Shaking to Hatching to
/// HatchFinished. Eat forces Eatting from any state. Spotted and Rotting have no case in the
/// switch, so the egg stays in them until Eat is called.
/// </summary>
public enum EggState {
    None,
    Spotted,
    Rotting,
    Shaking,
    Hatching,
    HatchFinished,
    Eatting
}

public class EggDrawing : AdaptiveDrawing {

    /// <summary>
    /// Seconds after completion before the fate is chosen; it counts down only while state is None.
    /// </summary>
    float _waitTimer = 0.75f;
    /// <summary>
    /// Countdown before the next shake cycle starts; after each start it is reset to a random 0.5
    /// to 1 seconds.
    /// </summary>
    float _shakeDelay = 0.5f;
    /// <summary>
    /// Degrees of tilt about the local z axis on each side of the resting rotation.
    /// </summary>
    float _shakeAmount = 15;
    /// <summary>
    /// Half-swings left in the current cycle, while _shakesInCycle holds the cycle's total so that
    /// Update can tell the first swing from the others.
    /// </summary>
    int _shakesRemaining = 3;
    int _shakesInCycle = 3;
    /// <summary>
    /// Once _totalShakeCycles reaches this, the next pass through Shaking switches to Hatching, so
    /// with 2 the egg shakes twice before it hatches.
    /// </summary>
    int _maxShakeCycles = 2;
    /// <summary>
    /// Duration of one half-swing, and the denominator of the lerp percent in Update.
    /// </summary>
    float _tinyTime = 0.15f;
    /// <summary>
    /// Seconds spent in Hatching before the halves fade out.
    /// </summary>
    float _hatchTime = 1.5f;

    /// <summary>
    /// Read only once, when _waitTimer runs out; a snake zone takes priority over a nest.
    /// </summary>
    public bool inSnakeZone = false;

    public bool inNest = false;
    public bool inFullNest = false;

    public HatchType hatchType;

    /// <summary>
    /// Created in Complete and destroyed on eat, rot or hatch finish.
    /// </summary>
    public GameObject eggEffectBounds;

    public EggState state = EggState.None;

    public Nest nest;

    Billboard _billboard;

    int _totalShakeCycles = 0;

    bool _shaking = false;
    /// <summary>
    /// Captured once at the start of each shake cycle, so every swing in a cycle is measured from
    /// the same resting rotation.
    /// </summary>
    Quaternion _leftRotation;
    Quaternion _rightRotation;
    Quaternion _centerRotation;
    float _tinyTimer = 0;

    /// <summary>
    /// Eat parameters; _eggEatCounter counts the delay down in Update before the pieces start
    /// moving.
    /// </summary>
    Vector3 _eatPoint;
    float _eggEatCounter = 0;
    bool _eatAnimationStarted = false;
    float _swallowTime;

    /// <summary>
    /// Set up for splitting; the top* members and _topLines are drawn relative to topObject once
    /// _hatchSplit is true.
    /// </summary>
    DrawingMesh topFill;
    DrawingMesh bottomFill;
    bool _hatchSplit = false;
    List<Line> _topLines;
    List<Line> _topLinesToRemove;
    List<Line> _bottomLines;
    List<Line> _bottomLinesToRemove;
    GameObject topObject;

    Material fillMaterial;

    Dragon _spawnDragon;

    AudioSource _audioSource;

    public override void Awake() {
        base.Awake();

        drawingType = DrawingType.Egg;
        _lineColor = EpicColors.Orange;

        fillMaterial = new Material( _lineShader );
        fillMaterial.color = EpicColors.White;

        // Create AudioSource
        GameObject asGroup = new GameObject("AudioSource");
        asGroup.transform.parent = transform;
        _audioSource = asGroup.AddComponent<AudioSource>();
        _audioSource.maxDistance = 30f;
        _audioSource.rolloffMode = AudioRolloffMode.Linear;
        _audioSource.dopplerLevel = 0;

        _rayOffset = 2f;
    }

    public override void Start() {
        base.Start();

        thickness = 0.3f;
    }

    /// <summary>
    /// Returns a fresh egg component on its own new GameObject; nothing is copied from this
    /// instance.
    /// </summary>
    public override Drawing NewDrawingOfThisType() {
        GameObject newDrawingObject = new GameObject();
        EggDrawing egg = newDrawingObject.AddComponent<EggDrawing>();
        egg.name = "egg";

        return egg;
    }

    public override void Complete() {
        base.Complete();

        // The effect object gets a reference back to this egg and is placed at the egg's position.
        eggEffectBounds = Instantiate(DrawingManager.instance.eggEffectObject) as GameObject;
        eggEffectBounds.GetComponent<EggEffect>().egg = this;
        eggEffectBounds.transform.position = this.transform.position;

        // Runs after base.Complete, because it reads the finished lines and the bounds (yMax,
        // yMin, height).
        CreateFillMeshes();

        _billboard = GetComponent<Billboard>();

        // Copies the initial 3 so that the first cycle's first-swing test in Update matches.
        _shakesInCycle = _shakesRemaining;

        state = EggState.None;

        Messenger.instance.Publish("egg", new Message(this, "complete"));
    }

	/// <summary>
	/// Only records the target and the timing; Update waits out the delay and then calls
	/// StartEatAnimation once. Setting the state here also skips the fate choice if the wait has
	/// not ended.
	/// </summary>
	public void Eat ( Vector3 mouthPoint, float delay, float swallowTime = 3 ) {
        _eatPoint = mouthPoint;
        state = EggState.Eatting;

        Destroy(eggEffectBounds);

        _eggEatCounter = delay;

        _swallowTime = swallowTime;
	}

    public void StartEatAnimation () {
        // Frees the nest so it counts as unoccupied again.
        if ( nest && nest.occupied ) {
            nest.occupied = false;
        }

        // Each group is null-checked: the split lists exist only after SetupHatching, and the
        // fills stay null when CreateFillMeshes had too few points.
        if ( lines != null ) {
            foreach ( Line l in lines ) {
                l.Die( LineDeaths.SuckTowardsPoint, null, _swallowTime, 1, _eatPoint );
            }
        }

        if ( _topLines != null ) {
            foreach ( Line l in _topLines ) {
                l.Die( LineDeaths.SuckTowardsPoint, null, _swallowTime, 1, _eatPoint );
            }
        }

        if ( _bottomLines != null ) {
            foreach ( Line l in _bottomLines ) {
                l.Die( LineDeaths.SuckTowardsPoint, null, _swallowTime, 1, _eatPoint );
            }
        }

        if ( topFill != null ) {
            topFill.Die( LineDeaths.SuckTowardsPoint, null, _swallowTime, 1, _eatPoint );
        }
        if ( bottomFill != null ) {
            bottomFill.Die( LineDeaths.SuckTowardsPoint, null, _swallowTime, 1, _eatPoint );
        }
    }

    public override void Update () {
        base.Update();

        // Nothing advances until the drawing is completed.
        if ( completed ) {
            if ( state == EggState.None ) {
                _waitTimer -= Time.deltaTime;
                if ( _waitTimer <= 0 ) {
                    if ( inSnakeZone ) {
                        state = EggState.Spotted;
                    } else if ( inNest ) {
                        state = EggState.Shaking;
                    } else {
                        state = EggState.Rotting;

                        _audioSource.PlayOneShot(DrawingManager.instance.EggRotSound);

                        Destroy(eggEffectBounds);

                        // The outline fades toward dark green over 2 seconds while the fills melt.
                        foreach ( Line l in lines ) {
                            l.Die( LineDeaths.None, new Color(0f,0.3f,0f), 2 );
                        }

                        KillFills();
                    }
                }
            }

            switch ( state ) {
                case EggState.Eatting:
                    if ( _eggEatCounter > 0 ) {
                        _eggEatCounter -= Time.deltaTime;
                    } else { 
                        if ( !_eatAnimationStarted ) {
                            _eatAnimationStarted = true;
                            StartEatAnimation();
                        }
                    }
                    break;
                case EggState.Shaking:
                    // Between cycles: either hatch, or count down to the next cycle and capture
                    // the rotations for it.
                    if ( !_shaking ) {
                        if ( _totalShakeCycles >= _maxShakeCycles ) {
                            state = EggState.Hatching;
                            _audioSource.PlayOneShot(DrawingManager.instance.EggHatchSound);
                            SetupHatching();
                        } else {
                            _shakeDelay -= Time.deltaTime;
                            if ( _shakeDelay <= 0 ) {
                                _audioSource.PlayOneShot(DrawingManager.instance.EggShakeSound);
                                _shaking = true;
                                _shakeDelay = Random.Range(0.5f, 1f);

                                // The Billboard is turned off for the length of the cycle and
                                // turned back on when the cycle ends.
                                if(_billboard) {
                                    _billboard.enabled = false;
                                }

                                _leftRotation = this.transform.rotation * Quaternion.Euler(0,0,-_shakeAmount);
                                _rightRotation = this.transform.rotation * Quaternion.Euler(0,0,_shakeAmount);
                                _centerRotation = this.transform.rotation;

                                _tinyTimer = _tinyTime;
                            }
                        }
                    } else {
                        if ( _shakesRemaining > 0 ) {
                            _tinyTimer -= Time.deltaTime;

                            // Goes from 0 to 1 over each half-swing; for example, with 0.075 of
                            // 0.15 left it is 0.5. On the last frame it can pass 1, and
                            // Quaternion.Lerp clamps it.
                            float percent = 1 - ( _tinyTimer / _tinyTime );

                            Quaternion _localLeftRotation = _centerRotation;
                            Quaternion _localRightRotation = _centerRotation;

                            // The parity alternates the direction on every half-swing, and adding
                            // _totalShakeCycles flips the starting side from one cycle to the
                            // next. In the first cycle (3 swings, 0 cycles done) the swings go
                            // center to left tilt, left to right, then right to center.
                            switch ( ( _shakesRemaining + _totalShakeCycles ) % 2 ) {
                                case 0:
                                    _localLeftRotation = _leftRotation;
                                    _localRightRotation = _rightRotation;
                                    break;
                                case 1:
                                default:
                                    _localRightRotation = _leftRotation;
                                    _localLeftRotation = _rightRotation;
                                    break;
                            }

                            // The first swing starts from the resting rotation and the last swing
                            // ends on it, so each cycle begins and ends upright.
                            if ( _shakesRemaining == _shakesInCycle ) {
                                _localLeftRotation = _centerRotation;
                            } else if ( _shakesRemaining == 1 ) {
                                _localRightRotation = _centerRotation;
                            }

                            transform.rotation = Quaternion.Lerp( _localLeftRotation, _localRightRotation, percent );

                            if ( _tinyTimer <= 0 ) {
                                // The next half-swing starts with a full timer; any overshoot from
                                // this frame is dropped.
                                _shakesRemaining -= 1;
                                _tinyTimer = _tinyTime;
                            }
                        } else {
                            _shaking = false;
                            if(_billboard) {
                                _billboard.enabled = true;
                            }
                            // The int overload of Random.Range excludes its maximum, so later
                            // cycles have 2 to 5 swings.
                            _shakesInCycle = Random.Range( 2, 6 );
                            _shakesRemaining = _shakesInCycle;
                            _totalShakeCycles += 1;
                        }
                    }
                    break;
                case EggState.Hatching:
                    if ( _hatchTime > 0 ) {
                        _hatchTime -= Time.deltaTime;
                    } else {
                        // The halves fade out and the fills melt; _topLines and _bottomLines exist
                        // here because SetupHatching ran when Hatching began.
                        state = EggState.HatchFinished;

                        Destroy(eggEffectBounds);

                        foreach ( Line l in _topLines ) {
                            l.Die( LineDeaths.None, new Color(0f,0.3f,0f), 2 );
                        }
                        foreach ( Line l in _bottomLines ) {
                            l.Die( LineDeaths.None, new Color(0f,0.3f,0f), 2 );
                        }

                        KillFills();
                    }
                    break;
            }
        }

    }

    public void KillFills () {
        if ( topFill != null ) {
            topFill.Die( LineDeaths.Melt, EpicColors.LightGreen );
        }
        if ( bottomFill != null ) {
            bottomFill.Die( LineDeaths.Melt, EpicColors.LightGreen );
        }
    }

    /// <summary>
    /// The fills are drawn here every frame. Before the split, the normal lines go through
    /// base.UpdateLines. After the split, the top pieces use topObject's matrix so they follow its
    /// physics motion, and the bottom pieces stay with the egg's transform.
    /// </summary>
    public override void UpdateLines() {
        if ( topFill != null ) {
            topFill.Update();
            if ( _hatchSplit ) {
                Graphics.DrawMesh( topFill.mesh, topObject.transform.localToWorldMatrix, topFill.material, gameObject.layer );
            } else {
                Graphics.DrawMesh( topFill.mesh, transform.localToWorldMatrix, topFill.material, gameObject.layer );
            }
        }
        if ( bottomFill != null ) {
            bottomFill.Update();
            Graphics.DrawMesh( bottomFill.mesh, transform.localToWorldMatrix, bottomFill.material, gameObject.layer );
        }

        if ( _hatchSplit ) {
            Line l;
            for ( int i = 0; i < _topLines.Count; i++ ) {
                l = _topLines[i];
                l.Update();

                // Dead lines are still drawn this frame and are removed after both loops, so
                // neither list changes while it is being walked.
                if ( l.dead ) {
                    _topLinesToRemove.Add( l );
                }
                if ( materialOverride ) {
                    Graphics.DrawMesh( l.mesh, topObject.transform.localToWorldMatrix, materialOverride, gameObject.layer );
                } else {
                    Graphics.DrawMesh( l.mesh, topObject.transform.localToWorldMatrix, l.material, gameObject.layer );
                }
            }

            for ( int i = 0; i < _bottomLines.Count; i++ ) {
                l = _bottomLines[i];
                l.Update();

                if ( l.dead ) {
                    _bottomLinesToRemove.Add( l );
                }
                if ( materialOverride ) {
                    Graphics.DrawMesh( l.mesh, transform.localToWorldMatrix, materialOverride, gameObject.layer );
                } else {
                    Graphics.DrawMesh( l.mesh, transform.localToWorldMatrix, l.material, gameObject.layer );
                }
            }

            for ( int i = 0; i < _topLinesToRemove.Count; i++ ) {
                l = _topLinesToRemove[i];
                _topLines.Remove( l );
            }
            for ( int i = 0; i < _bottomLinesToRemove.Count; i++ ) {
                l = _bottomLinesToRemove[i];
                _bottomLines.Remove( l );
            }

            _topLinesToRemove.Clear();
            _bottomLinesToRemove.Clear();

            // When both halves have no lines left, the drawing flags itself for destruction.
            if ( _topLines.Count <= 0 && _bottomLines.Count <= 0 ) {
                destroy = true;
            }

            if ( !drawn ) {
                drawn = true;
            }
        } else {
            base.UpdateLines();
        }
    }

    public override void Remove() {
        // The separate top object is not a child of the egg, so it is destroyed explicitly.
        Destroy(topObject);

        base.Remove();
    }

    public void CreateFillMeshes () {
        List<Vector3> totalVertices = new List<Vector3>();

        // Pools the points of every line into one list. The first and last points after sorting
        // become the ends of a chord that divides the outline into two sides.
        foreach ( Line l in lines ) {
            foreach ( Vector3 point in l.abstractPoints ) {
                totalVertices.Add( point );
            }
        }

        totalVertices.Sort( DrawingUtilities.SortVector3 );

        // if we don't have more than 3 points, we can't make a fill
        if ( totalVertices.Count < 4 ) {
            return;
        }

        // take the starting and ending points
        Vector3 startPoint = totalVertices[0];
        totalVertices.RemoveAt( 0 );

        Vector3 endPoint = totalVertices[totalVertices.Count-1];
        totalVertices.RemoveAt( totalVertices.Count - 1 );

        List<Vector3> lBoundPoints = new List<Vector3>();
        List<Vector3> rBoundPoints = new List<Vector3>();

        // sort the remaining vertices into separate lists
        float lineValue;
        foreach ( Vector3 p in totalVertices ) {

            // This is the 2D cross product that gives which side of the start-to-end chord p lies
            // on. For start (0,0) and end (2,0), p (1,-1) gives -2 and goes to lBoundPoints, while
            // p (1,1) gives 2 and goes to rBoundPoints. Points exactly on the chord go to the
            // right list.
            lineValue = ((startPoint.x - p.x)*(endPoint.y - p.y) - (endPoint.x - p.x)*(startPoint.y - p.y));

            if ( lineValue < 0 ) {
                lBoundPoints.Add( p );
            } else {
                rBoundPoints.Add( p );
            }
                        
        }
        totalVertices.Clear();

        List<Vector3> hull = new List<Vector3>();

        // Each side is walked from start to end; the end point is appended so that both chains
        // finish there.
        lBoundPoints.Add( endPoint );
        hull.Add( startPoint );

        while ( lBoundPoints.Count != 0 ) {
            hull.Add( lBoundPoints[0] );
            lBoundPoints.RemoveAt( 0 );

            // If the last three points turn the wrong way (sv >= 0 on this side, sv <= 0 on the
            // other), the middle one is dropped. This leaves an outward-bulging chain, and it
            // depends on the points arriving in sorted order. Collinear points are dropped too.
            while(hull.Count >= 3) {
                int i = hull.Count - 1;

                Vector2 A = hull[i];
                Vector2 B = hull[i - 1];
                Vector2 C = hull[i - 2];

                float sv = (C.x - B.x) * (A.y - B.y) - (A.x - B.x) * (C.y - B.y);
                if (sv >= 0)
                    hull.RemoveAt(i - 1);
                else
                    break;
            }
        }

        List<Vector3> rhull = new List<Vector3>();

        rBoundPoints.Add( endPoint );
        rhull.Add( startPoint );

        while ( rBoundPoints.Count != 0 ) {
            rhull.Add( rBoundPoints[0] );
            rBoundPoints.RemoveAt( 0 );

            while(rhull.Count >= 3) {
                int i = rhull.Count - 1;

                Vector2 A = rhull[i];
                Vector2 B = rhull[i - 1];
                Vector2 C = rhull[i - 2];

                float sv = (C.x - B.x) * (A.y - B.y) - (A.x - B.x) * (C.y - B.y);
                if (sv <= 0)
                    rhull.RemoveAt(i - 1);
                else
                    break;
            }
        }

        // Flip
        // _______
        // |     /
        // |    /
        // |\  /
        // |_\/
        // |
        if ( Mathf.Abs( startPoint.y - endPoint.y ) > 0.25f ) {

            // This is the vertical midpoint of the bounds.
            float halfHeight = yMax - height / 2;

            // When the chord is tilted by more than 0.25, the leading points of rhull that lie
            // below the midpoint move to hull, and then the leading points of hull that lie above
            // it move to rhull. The moves stop at the first point on the right side, or when the
            // list is down to 3 points. The reversals make whichever end lies at the chord's
            // higher point come first, and they are undone afterward.
            if ( startPoint.y - endPoint.y > 0 ) {
                rhull.Reverse();
            } else {
                hull.Reverse();
            }
            for ( int i = 0; i < rhull.Count; i++ ) {
                if ( rhull.Count <= 3 ) {
                    break;
                }
                if ( rhull[i].y < halfHeight ) {
                    hull.Add( rhull[i] );
                    rhull.RemoveAt( i );
                    i--;
                } else {
                    break;
                }
            }
            for ( int i = 0; i < hull.Count; i++ ) {
                if ( hull.Count <= 3 ) {
                    break;
                }
                if ( hull[i].y > halfHeight ) {
                    rhull.Add( hull[i] );
                    hull.RemoveAt( i );
                    i--;
                } else {
                    break;
                }
            }
            if ( startPoint.y - endPoint.y > 0 ) {
                rhull.Reverse();
            } else {
                hull.Reverse();
            }
        }

      
        // The ends are read again because the reshuffle above may have changed hull.
        startPoint = hull[0];
        endPoint = hull[hull.Count-1];

        float tan = Mathf.Tan( mainCamera.transform.rotation.eulerAngles.x * Mathf.Deg2Rad );

        // This adds 11 points from end to start along the chord to both outlines, forming a shared
        // crack. Even steps are raised by a random amount between height/8 and height/6, and their
        // z is set from y and the camera's x tilt. For example, i = 6 gives a raised point at the
        // chord's midpoint.
        for ( int i = 1; i < 12; i++ ) {
            Vector3 vertex = Vector3.Lerp( endPoint, startPoint, i / 12f );

            if ( i % 2 == 0 ) {
                vertex.y += Random.Range( height / 6, height / 8 );
                vertex.z = vertex.y * tan;
            }

            rhull.Add( vertex );
            hull.Add( vertex );
        }

        Vector3 topVert = new Vector3();
        Vector3 botVert = new Vector3();

        // Both inner vertices sit at the chord's horizontal midpoint, one third of the height down
        // from the top and up from the bottom.
        topVert.x = botVert.x = startPoint.x + ( endPoint.x - startPoint.x ) / 2;
        topVert.y = yMax - height * .33f;
        botVert.y = yMin + height * .33f;
        topVert.z = topVert.y * tan;
        botVert.z = botVert.y * tan;

        Vector3 normal = new Vector3(0,0,0.25f );

        topFill = new DrawingMesh(); 
        // rhull holds the upper outline after the reshuffle, so it pairs with topVert, and hull
        // pairs with botVert.
        topFill.SetMesh ( DrawingUtilities.MeshFromPoints( topVert, rhull, normal ), transform );
        topFill.material = fillMaterial;

        bottomFill = new DrawingMesh(); 
        bottomFill.SetMesh ( DrawingUtilities.MeshFromPoints( botVert, hull, normal ), transform );
        bottomFill.material = fillMaterial;
    }

    /// <summary>
    /// Each line is sorted by its 2D bounds against the mid-height: lines wholly above go to the
    /// top, lines wholly below go to the bottom, and lines that cross are cut into runs of
    /// consecutive points that stay on one side. Each run becomes a new Line; the crossing original
    /// is not kept in either list.
    /// </summary>
    public void SetupHatching () {
        _topLines = new List<Line>();
        _topLinesToRemove = new List<Line>();
        _bottomLines = new List<Line>();
        _bottomLinesToRemove = new List<Line>();

        List<List<Vector3>> segmentsL = new List<List<Vector3>>();
        List<List<Vector3>> segmentsR = new List<List<Vector3>>();

        float halfHeight = yMax - height / 2;

        Line l;

        for ( int i = 0; i < lines.Count; i++ ) {
            l = lines[i];
            if ( l.meshBounds2d.yMin > halfHeight ) {
                _topLines.Add( l );
            } else if ( l.meshBounds2d.yMax < halfHeight ) {
                _bottomLines.Add( l );
            } else {
                segmentsL.Clear();
                segmentsR.Clear();

                segmentsL.Add( new List<Vector3>() );
                List<Vector3> listL = segmentsL[segmentsL.Count-1];

                segmentsR.Add( new List<Vector3>() );
                List<Vector3> listR = segmentsR[segmentsR.Count-1];

                // The flag tracks the side of the previous point, so each crossing starts a new
                // run; the Count checks keep an empty run from forming at the very start. For
                // example, with halfHeight 2, points at y 3, 1, 4 give top runs [3] and [4] and
                // bottom run [1].
                bool top = l.abstractPoints[0].y > halfHeight;
                foreach ( Vector3 v in l.abstractPoints ) {
                    if ( v.y > halfHeight ) {
                        if ( !top && listL.Count > 0 ) {
                            segmentsL.Add( new List<Vector3>() );
                            listL = segmentsL[segmentsL.Count-1];
                        }

                        listL.Add( v );
                        top = true;
                    } else {
                        if ( top && listR.Count > 0 ) {
                            segmentsR.Add( new List<Vector3>() );
                            listR = segmentsR[segmentsR.Count-1];
                        }

                        listR.Add( v );
                        top = false;
                    }

                }

                for ( int j = 0; j < segmentsL.Count; j++ ) {
                    l = new Line(_lineShader, _lineColor, thickness, _lineMeshType, transform );
                    l.zIndex = _zIndex;
                    l.LoadVector3List( segmentsL[j] );
                    l.Complete();

                    _topLines.Add( l );
                }


                for ( int j = 0; j < segmentsR.Count; j++ ) {
                    l = new Line(_lineShader, _lineColor, thickness, _lineMeshType, transform );
                    l.zIndex = _zIndex;
                    l.LoadVector3List( segmentsR[j] );
                    l.Complete();

                    _bottomLines.Add( l );
                }
            }
        }

        // The top half gets its own object with the egg's pose, a box collider at half height and
        // a gravity rigidbody. The impulse has a random sideways x from -12 to 11 (the int
        // overload), 9 upward and -9 along z.
        topObject = new GameObject();
        topObject.name = "EggTop";
        topObject.transform.position = transform.position;
        topObject.transform.rotation = transform.rotation;
        topObject.transform.localScale = transform.localScale;

        BoxCollider bc = topObject.AddComponent<BoxCollider>();
        Vector3 bcCenter = new Vector3(0, height / 2, 1);
        bc.center = bcCenter;
        bc.size = new Vector3(1f, 1f, 0.25f);

        Rigidbody rb = topObject.AddComponent<Rigidbody>();
        rb.useGravity = true;
        rb.AddForce( Random.Range(-12,12), 9, -9, ForceMode.Impulse );

        // A creature is spawned only when a nest is set; the dragon types also burn up the nest.
        if ( nest ) {
            switch ( hatchType ) {
                case HatchType.Bird:
                    GameObject.Instantiate( DrawingManager.instance.birdPrefab, nest.transform.position, Quaternion.identity );
                    break;
                case HatchType.FatBird:
                    GameObject.Instantiate( DrawingManager.instance.fatBirdPrefab, nest.transform.position, Quaternion.identity );
                    break;
                case HatchType.RedDragon:
                    GameObject.Instantiate( DrawingManager.instance.redDragonPrefab, nest.transform.position, Quaternion.identity );
                    nest.BurnUp();
                    break;
                case HatchType.BlueDragon:
                    GameObject.Instantiate( DrawingManager.instance.blueDragonPrefab, nest.transform.position, Quaternion.identity );
                    nest.BurnUp();
                    break;
            }
        }

        // This switches UpdateLines to split drawing, and clearing lines leaves the pieces only in
        // the two half lists.
        _hatchSplit = true;
        lines.Clear();
    }
}
