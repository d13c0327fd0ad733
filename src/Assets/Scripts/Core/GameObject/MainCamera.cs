/*
 * Keeps one scene camera moving toward a followed Transform or a fixed point, and runs the camera
 * side of cutscenes. The camera sits at the target plus a zoom offset along its own local z axis.
 * Each FixedUpdate it moves toward that spot, eases zoom, zoom-level offset and orthographic size,
 * adds a fading random shake, and fits the far clip plane to the farthest terrain hit.
 * ExecuteInstruction picks the transition mode and speed, then starts, updates, ends or shakes a
 * cinematic. Starting a cinematic locks player movement, shows the letterbox and moves the audio
 * listener under the camera; ending it restores them. Nothing moves until Setup or SetupIntro sets
 * setup, and a "camera" message channel switches fades, final-boss yaw tracking and audio listener
 * restoration.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class MainCamera : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so the camera that ran Awake most recently owns it.
	/// </summary>
	public static MainCamera instance;

	public Camera camera;
    /// <summary>
    /// The camera's distance along its local z axis is (_currentZoom + zoomLevelOffset) * zMod +
    /// baseOffset; at zoom 0.8 with no level offset that is 0.8 * 130 + 20 = 124.
    /// </summary>
    public float baseOffset = 20;
    public float zMod = 130;
    /// <summary>
    /// Destination used only while targetObject is null.
    /// </summary>
    public Vector3 targetVector;

    /// <summary>
    /// Moves linearly toward _targetZoomLevelOffset at 0.1 * zoomLevelOffsetSpeed per second.
    /// </summary>
    public float zoomLevelOffset = 0f;
    public float zoomLevelOffsetSpeed = 1f;
    private float _targetZoomLevelOffset;

    /// <summary>
    /// Target zoom; _currentZoom closes half the remaining gap each FixedUpdate.
    /// </summary>
    [Range(0, 1)]
    public float zoom = 0.8f;
    public float defaultZoom = 0.8f;

    public Transform targetObject;

    /// <summary>
    /// Recomputed every LateUpdate, after the camera has moved.
    /// </summary>
    public Plane[] frustum;


    public bool setup;

    public bool followPlayer = true;

    /// <summary>
    /// Update compares this with _lastPreset, so setting a new value from outside applies that
    /// preset on the next frame.
    /// </summary>
    public int currentPreset = 1;
    private int _lastPreset = 1;

    /// <summary>
    /// When set, arriving within one unit of the destination starts a countdown of
    /// endWhenTargetReachedCounter seconds, after which the cinematic ends.
    /// </summary>
    public bool endWhenTargetReached = false;
    public float endWhenTargetReachedCounter = 0f;


    public CinematicTarget targetType = CinematicTarget.Player;
    public bool executingCutsceneAction = false;

    public CameraTransitionType transitionMode = CameraTransitionType.Decelerating;

    public bool inCutscene = false;
    public bool preventDamage = false;
    public bool preventDrawing = false;
    public bool updateDrawOnTop = false;

    private float _currentSpeed = 0f;
    private float _speedMod = 1f;
    /// <summary>
    /// Caps the fraction of the remaining distance covered in one tick, scaled by _speedMod.
    /// </summary>
    private float _maxSpeed = 0.2f;
    private float _accelerationAmount = 0.0001f;

    /// <summary>
    /// Distance to the destination measured in GetMoveDelta; a value below 1 counts as arrived.
    /// </summary>
    private float _lastDestinationMagnitude = 0f;

    /// <summary>
    /// Used by Accelerating mode only; zero means no start vector has been captured yet.
    /// </summary>
    private Vector3 _originalTargetVector = Vector3.zero;
    private Vector3 _zoomOffset = Vector3.zero;

    public Vector3 targetOffset = Vector3.zero;

    private float _currentZoom = 0f;

    /// <summary>
    /// Set by SetupIntro; while true, the far clip plane is not fitted to terrain.
    /// </summary>
    private bool _intro = false;

    public Vector3 mainPerspective = new Vector3(0f, 40f, -95f);
    public float mainFOV = 20f;
    public float mainRot = 30;

    public Vector3 mainPerspective_2 = new Vector3(0f, 40f, -95f);
    public float mainFOV_2 = 15f;
    public float mainRot_2 = 20;

    public float targetOrthographicSize = 5f;

    public bool enableMovementDuringCinematics = false;

    /// <summary>
    /// Kept set until Shake succeeds, so a shake blocked by an active drawing is retried every
    /// tick.
    /// </summary>
    public bool shakeTrigger = false;
    public bool shaking = false;
    public float shakeFactor = 1f;
    public float shakeTime = 1f;
    private float _shakeTimer = 0f;
    /// <summary>
    /// Unshaken camera position; FixedUpdate returns to it before each move so shake offsets never
    /// add up.
    /// </summary>
    private Vector3 _defaultShakePos = Vector3.zero;
    private Vector3 _shakeDelta = Vector3.zero;

    public bool finalBossBehavior = false;

    public float finalBossRotationMod = 0.46f;
    public float finalBossRotationSpeed = 0.15f;

    /// <summary>
    /// Player x captured the first time final-boss mode runs; zero means not captured yet.
    /// </summary>
    private float _finalBossMidOffset = 0f;

    /// <summary>
    /// True while SkipCutsceneSequence waits for the cutscene to end; ExecuteInstruction then
    /// forces Instant transitions.
    /// </summary>
    public bool skippingCutscene { get { return _skippingCutscene; } }
    private bool _skippingCutscene = false;

    /// <summary>
    /// Runs before Start, so instance and the first frustum exist before any other component's
    /// Start reads them.
    /// </summary>
    public void Awake()
    {
        this.camera = this.GetComponent<Camera>();
        instance = this;
        this.frustum = GeometryUtility.CalculateFrustumPlanes(this.camera);
    }

    /// <summary>
    /// Runs as a coroutine because the audio listener is looked up only after Player.instance
    /// exists. The cinematic and audio-listener code needs that lookup to be done first.
    /// </summary>
    public IEnumerator Start()
    {
        camera.depthTextureMode = DepthTextureMode.Depth;
        this.camera.transparencySortMode = TransparencySortMode.Orthographic;

        // Keeps the orthographic size of 5 if SetupIntro ran first.
        if (!_intro)
		{
			this.camera.orthographicSize = 13.5f;
        }

        // A zero vector counts as unset, so a deliberately zero target is replaced by the current
        // position.
        if (this.targetVector == Vector3.zero)
        {
            this.targetVector = transform.position;
        }

        Messenger.instance.Subscribe("camera", OnCameraMessage);

        while(!Player.instance)
        {
            yield return null;
        }

        _audioListener = FindObjectOfType<AudioListener>();
        _audioListenerOrigLocal = _audioListener.transform.localPosition;
    }

    /// <summary>
    /// Enables FixedUpdate without following the player. _currentZoom is matched to zoom so no zoom
    /// easing starts.
    /// </summary>
    public void SetupIntro()
    {
        followPlayer = false;

        _currentZoom = this.zoom;

		this.setup = true;

		this.camera.nearClipPlane = 1;
		this.camera.farClipPlane = 275;

		this.camera.orthographicSize = 5;

		_intro = true;

        updateDrawOnTop = true;
	}

	/// <summary>
	/// Needs Player.instance. It snaps the camera to the player plus the zoom offset, leaving out
	/// zoomLevelOffset; at zoom 0.8 that is 124 units along local z. It then records that spot as
	/// the unshaken position, so the next FixedUpdate does not pull the camera back.
	/// </summary>
	public void Setup()
	{
        followPlayer = true;
        SetTarget(Player.instance.transform);

        _currentZoom = this.zoom;

        this._zoomOffset = this.transform.TransformDirection(new Vector3(0, 0, ((_currentZoom * this.zMod) + this.baseOffset)));
        this.transform.position = this.targetObject.position + this._zoomOffset;
		this.setup = true;

        _defaultShakePos = transform.position;
	}

    private void Update()
    {
        if (_lastPreset != currentPreset)
        {
            SetPreset(currentPreset);
            _lastPreset = currentPreset;
        }
    }

    /// <summary>
    /// Order per tick: restore the unshaken position, move, ease zoom and size, check arrival,
    /// record the new unshaken position, then add shake and fit the far clip plane.
    /// </summary>
    public void FixedUpdate()
    {
        if (this.setup)
        {
            if (finalBossBehavior) UpdateFinalBoss();

            transform.position = _defaultShakePos;

            Vector3 delta = this.GetMoveDelta();
            this.transform.position += delta;

            // In final-boss mode the rotation changes each tick, and TransformDirection depends on
            // rotation, so the offset is recomputed every tick.
            if (_currentZoom != zoom || zoomLevelOffset != _targetZoomLevelOffset || finalBossBehavior)
            {
                // Example: zoom 1.0 from 0.8 goes 0.9, 0.95, 0.975, 0.9875, 0.99375; the gap is
                // then 0.00625, so the next tick snaps to 1.0.
                if (Mathf.Abs(zoom - _currentZoom) <= 0.01f)
                {
                    _currentZoom = zoom;
                }
                else
                {
                    _currentZoom += (zoom - _currentZoom) * 0.5f;
                }

                // Inside FixedUpdate, Time.deltaTime gives the fixed step, so at speed 1 a level
                // offset moving from 0 to 0.2 takes 2 seconds.
                float _zoomLevelOffsetSpeed = 0.1f * Time.deltaTime;

                if (_targetZoomLevelOffset > zoomLevelOffset)
                {
                    zoomLevelOffset += _zoomLevelOffsetSpeed * zoomLevelOffsetSpeed;

                    // Clamps so the step never overshoots the target.
                    if (zoomLevelOffset > _targetZoomLevelOffset)
                    {
                        zoomLevelOffset = _targetZoomLevelOffset;
                    }
                }
                else if (_targetZoomLevelOffset < zoomLevelOffset)
                {
                    zoomLevelOffset -= _zoomLevelOffsetSpeed * zoomLevelOffsetSpeed;

                    if (zoomLevelOffset < _targetZoomLevelOffset)
                    {
                        zoomLevelOffset = _targetZoomLevelOffset;
                    }
                }

                this._zoomOffset = this.transform.TransformDirection(new Vector3(0, 0, ((_currentZoom + zoomLevelOffset) * this.zMod) + this.baseOffset));
            }

            if (this.camera.orthographicSize != this.targetOrthographicSize)
            {
                // Closes 10% of the gap per tick and snaps once the gap is under 0.01.
                this.camera.orthographicSize = Mathf.Lerp(this.camera.orthographicSize, this.targetOrthographicSize, 0.1f);

                if (Mathf.Abs(this.camera.orthographicSize - this.targetOrthographicSize) < 0.01f)
                {
                    this.camera.orthographicSize = this.targetOrthographicSize;
                }
            }

            // The distance was measured before this tick's move, so arrival can be detected one
            // tick after the camera actually gets there.
            if (_lastDestinationMagnitude < 1f)
            {
				if (this.endWhenTargetReached)
                {
                    if (endWhenTargetReachedCounter > 0f)
                    {
                        endWhenTargetReachedCounter -= Time.deltaTime;
                    }
                    else
                    {
                        // EndCinematic clears endWhenTargetReached, so this fires once.
                        this.EndCinematic(true);
					}
				}
				else
				{
					// Without a pending auto-end, arrival marks the current cutscene camera action
					// as finished.
					this.executingCutsceneAction = false;
				}
			}

            // Saved before the shake is added, so the next tick starts from the unshaken spot.
            _defaultShakePos = this.transform.position;

            if (this.shakeTrigger)
            {
                this.Shake(this.shakeFactor, this.shakeTime);
            }

            if (this.shaking)
            {
                this._shakeTimer += Time.deltaTime;

                if (this._shakeTimer >= this.shakeTime)
                {
                    this.shaking = false;
                    this._shakeTimer = 0f;
                }
                else
                {
                    // The amplitude falls linearly; with factor 1 and time 1, at 0.25 s each axis
                    // gets a random offset within ±0.75.
                    float fade = this.shakeFactor * (1f - (this._shakeTimer / this.shakeTime));

                    // Shakes only along world up and left, never in depth.
                    _shakeDelta = Vector3.up * (UnityEngine.Random.Range(-fade, fade)) + (Vector3.left * (UnityEngine.Random.Range(-fade, fade)));

                    transform.position += _shakeDelta;
                }
            }

            // The ray goes through the top-center of the screen, where terrain is farthest in
            // view.
            Ray ray = camera.ScreenPointToRay((Vector2)(new Vector2(Screen.width / 2f, Screen.height)));

            if (!_intro)
            {
                // The far plane becomes the farthest terrain hit along that ray plus the near
                // plane plus a margin. The margin is 50 in DLC scenes Room17 and Room1, 20 in
                // other DLC scenes and 7 otherwise; for example, a hit at 80 with near 1 and no
                // DLC gives 88.
                RaycastHit[] hits = Physics.RaycastAll(ray, 1000.0f, LayerMaskConstants.Terrain);

                if (hits.Length > 0)
                {
                    float farthest = 0f;

                    for (int i = 0; i < hits.Length; i++)
                    {
                        if (hits[i].distance > farthest)
                        {
                            farthest = hits[i].distance;
                        }
                    }

                    // Zero means no hit had a positive distance, so the far plane is left as it
                    // is.
                    if (farthest != 0f)
                    {
                        if (DLCManager.instance.isDLC)
                        {
                            string roomName = SceneManager.GetActiveScene().name;

                            if (roomName == "Room17" || roomName == "Room1")
                            {
                                camera.farClipPlane = farthest + camera.nearClipPlane + 50;
                            }
                            else
                            {
                                camera.farClipPlane = farthest + camera.nearClipPlane + 20;
                            }
                        }
                        else
                        {
                            camera.farClipPlane = farthest + camera.nearClipPlane + 7;
                        }

                        updateDrawOnTop = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing while a drawing is in progress. Otherwise it restarts the timer and replaces
    /// any running shake's strength and duration.
    /// </summary>
    public void Shake(float factor = 1f, float time = 1f)
    {
        if (DrawingManager.instance.currentDrawing) return;
        
        this._shakeTimer = 0f;
        this.shaking = true;
        this.shakeTrigger = false;
        this.shakeTime = time;
        this.shakeFactor = factor;
    }

    /// <summary>
    /// Returns this tick's step toward the destination, which is the zoom offset plus the target
    /// position, plus targetOffset when a Transform is followed. In final-boss mode it also eases
    /// yaw toward (target x − _finalBossMidOffset) * finalBossRotationMod; a target 10 units right
    /// of the captured mid gives 4.6°, approached 15% per tick.
    /// </summary>
    protected Vector3 GetMoveDelta()
    {
        Vector3 toTargetVector;

        if (this.targetObject != null)
        {
            toTargetVector = this._zoomOffset + this.targetObject.position + targetOffset - this.transform.position;

            if (finalBossBehavior)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.eulerAngles.x, (targetObject.position.x - _finalBossMidOffset) * finalBossRotationMod, transform.rotation.eulerAngles.z), finalBossRotationSpeed);
            }
        }
        else
        {
            toTargetVector = this._zoomOffset + this.targetVector - this.transform.position;

            if (finalBossBehavior)
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.eulerAngles.x, (targetVector.x - _finalBossMidOffset) * finalBossRotationMod, transform.rotation.eulerAngles.z), finalBossRotationSpeed);
            }
        }

        Vector3 toMoveVector = Vector3.zero;


        switch (this.transitionMode)
        {
            case CameraTransitionType.Decelerating:
                {
                    this._lastDestinationMagnitude = toTargetVector.magnitude;
                    // 0.095 * s is always below 0.2 * s for positive s, so at _speedMod 1 the
                    // camera covers 9.5% of the remaining distance each tick; 100 units away
                    // leaves 90.5.
                    toMoveVector = toTargetVector * Mathf.Min(0.095f * this._speedMod, this._maxSpeed * this._speedMod);


                    break;
                }
            case CameraTransitionType.Smooth:
                {
                    this._lastDestinationMagnitude = toTargetVector.magnitude;

                    // _currentSpeed grows by 0.0001 * s per tick and is reset to zero only by
                    // ExecuteInstruction. The step is capped so it never exceeds the remaining
                    // distance.
                    this._currentSpeed += this._accelerationAmount * this._speedMod;
                    toMoveVector = toTargetVector * Mathf.Min(this._currentSpeed * this._speedMod, this._maxSpeed * this._speedMod);

                    if (toMoveVector.magnitude > toTargetVector.magnitude)
                    {
                        toMoveVector = toTargetVector;
                    }

                    break;
                }
            case CameraTransitionType.Accelerating:
                {
                    // Captures the starting vector once; later ticks step along that fixed
                    // direction with a growing fraction instead of aiming at the current remaining
                    // vector.
                    if (this._originalTargetVector == Vector3.zero)
                    {
                        this._originalTargetVector = toTargetVector;
                        this._lastDestinationMagnitude = toTargetVector.magnitude;
                    }

                    this._currentSpeed += this._accelerationAmount;

                    toMoveVector = this._originalTargetVector * Mathf.Min(this._currentSpeed * this._speedMod, this._maxSpeed * this._speedMod);
                    Debug.Log(toMoveVector.magnitude + " - " + toTargetVector.magnitude);
                    // If the remaining distance grew, the camera has passed the target. It jumps
                    // onto the destination and clears the captured vector, and the zeroed
                    // magnitude makes FixedUpdate treat it as arrived.
                    if (toTargetVector.magnitude > this._lastDestinationMagnitude)
                    {
                        toMoveVector = toTargetVector;

                        this._originalTargetVector = Vector3.zero;

                        this._lastDestinationMagnitude = 0f;
                    }
                    else
                    {
                        this._lastDestinationMagnitude = toTargetVector.magnitude;
                    }

                    break;
                }
            case CameraTransitionType.Instant:
				{
					this._lastDestinationMagnitude = toTargetVector.magnitude;

					// Covers the whole distance in one tick.
					toMoveVector = toTargetVector;
					break;
				}
        }

        return toMoveVector;
    }

    public void LateUpdate()
    {
        this.frustum = GeometryUtility.CalculateFrustumPlanes(this.camera);
    }

    /// <summary>
    /// A Transform target takes priority over targetVector in GetMoveDelta.
    /// </summary>
    public void SetTarget(Transform newTarget)
    {
        this.targetObject = newTarget;
    }

    /// <summary>
    /// Clears the Transform so GetMoveDelta uses this fixed point.
    /// </summary>
    public void SetTarget(Vector3 newTarget)
    {
        this.targetObject = null;
        this.targetVector = newTarget;
    }

    /// <summary>
    /// Needs Start to have found the audio listener. The listener is placed at the first hit under
    /// the screen center. If nothing is hit, reparenting keeps its world position.
    /// </summary>
    public void StartCinematic(Vector3 targetPoint, float zoomLevel = 0f, bool letterbox = true, bool pPreventDamage = true, bool pPreventDrawing = true)
    {
        if (DrawingManager.instance && DrawingManager.instance.currentDrawing)
        {
            DrawingManager.instance.CancelCurrentDrawing(this.gameObject);
        }

        if(Time.timeScale < 1f)
        {
            GameScreen.instance.SetTimeScale(1f);
        }

        if (letterbox)
        {
            Letterbox.instance.Show(true);
        }

        this.UpdateCinematic(targetPoint, zoomLevel);

        if (!enableMovementDuringCinematics)
        {
            Player.instance.DisableMovement();
        }

        this.inCutscene = true;
        this.preventDamage = pPreventDamage;
        this.preventDrawing = pPreventDrawing;

        _audioListener.transform.parent = transform;

        RaycastHit hit;

        if(Physics.Raycast(camera.ViewportPointToRay(new Vector3(0.5f, 0.5f)), out hit))
        {
            _audioListener.transform.position = hit.point;
        }
    }

    /// <summary>
    /// Follows the Transform with no offset, preventing damage and drawing.
    /// </summary>
    public void StartCinematic(Transform targetTransform, float zoomLevel = 0f, bool letterbox = true)
    {
        this.StartCinematic(targetTransform, Vector3.zero, zoomLevel, letterbox, true, true);
    }

    /// <summary>
    /// Like the point overload, but the camera follows the Transform plus offset.
    /// </summary>
    public void StartCinematic(Transform targetTransform, Vector3 offset, float zoomLevel = 0f, bool letterbox = true, bool pPreventDamage = true, bool pPreventDrawing = true)
    {
        if (DrawingManager.instance && DrawingManager.instance.currentDrawing)
        {
            DrawingManager.instance.CancelCurrentDrawing(this.gameObject);
        }

        if (Time.timeScale < 1f)
        {
            GameScreen.instance.SetTimeScale(1f);
        }

        if (letterbox)
        {
            Letterbox.instance.Show(true);
        }

        this.UpdateCinematic(targetTransform, offset, zoomLevel);

        if (!enableMovementDuringCinematics)
        {
            Player.instance.DisableMovement();
        }

        this.inCutscene = true;
        this.preventDamage = pPreventDamage;
        this.preventDrawing = pPreventDrawing;

        _audioListener.transform.parent = transform;

        RaycastHit hit;

        if (Physics.Raycast(camera.ViewportPointToRay(new Vector3(0.5f, 0.5f)), out hit))
        {
            _audioListener.transform.position = hit.point;
        }
    }

    /// <summary>
    /// A zoomLevel of 0 resets zoom to defaultZoom through SetZoom.
    /// </summary>
    public void UpdateCinematic(Vector3 targetPoint, float zoomLevel = 0f)
    {
        this.SetTarget(targetPoint);
        this.SetZoom(zoomLevel);
    }

    /// <summary>
    /// Unlike the point overload, a zoomLevel of 0 leaves the current zoom unchanged.
    /// </summary>
    public void UpdateCinematic(Transform targetTransform, Vector3 offset, float zoomLevel = 0f)
    {
        this.targetOffset = offset;
        this.SetTarget(targetTransform);
        if (zoomLevel != 0f) this.SetZoom(zoomLevel);
    }

    public void FadeCinematic(bool fadeOut = true)
    {
        if (fadeOut)
        {
            Letterbox.instance.FadeToBlack();
        }
        else
        {
            Letterbox.instance.FadeFromBlack();
        }
    }

    /// <summary>
    /// The delay is counted in seconds, starting once FixedUpdate finds the camera within one unit
    /// of its destination.
    /// </summary>
    public void EndWhenTargetReached(float delay = 1f)
    {
        this.endWhenTargetReached = true;
        this.endWhenTargetReachedCounter = delay;
    }

    /// <summary>
    /// An iterator, so it does nothing unless started with StartCoroutine.
    /// </summary>
    public IEnumerator EndCinematic(float delay)
    {
        yield return new WaitForSeconds(delay);

        this.EndCinematic(true);
    }

    public IEnumerator EndCinematicDelay(bool handleUI = true, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        this.EndCinematic(handleUI);
    }

    /// <summary>
    /// Only when followPlayer is set does it go back to the player with default zoom, Decelerating
    /// mode and speed 1; otherwise the camera stays on the last cinematic target. Setting
    /// inCutscene to false here also releases SkipCutsceneSequence.
    /// </summary>
    public void EndCinematic(bool handleUI = true)
    {
        Letterbox.instance.Hide(handleUI);

        if (this.followPlayer == true)
        {
            this.zoom = this.defaultZoom;
            ResetZoomLevel();
            SetTarget(Player.instance.transform);
            targetOffset = Vector3.zero;

            this.transitionMode = CameraTransitionType.Decelerating;
            this._speedMod = 1f;
        }
		if (!enableMovementDuringCinematics)
		{
			Player.instance.EnableMovement();
		}

		this.endWhenTargetReached = false;
		this.endWhenTargetReachedCounter = 0f;

		this.inCutscene = false;
		this.preventDamage = false;
        this.preventDrawing = false;

        GameScreen.instance.HideSkipCutscenButton();

        RestoreAudioListener();
    }

    /// <summary>
    /// Moves the listener back under the player at its original local position; does nothing if
    /// either the player or the listener is missing.
    /// </summary>
    public void RestoreAudioListener()
    {
        if(Player.instance && _audioListener)
        {
            _audioListener.transform.parent = Player.instance.transform;
            _audioListener.transform.localPosition = _audioListenerOrigLocal;
        }
    }

    /// <summary>
    /// Zero means defaultZoom. It also sends the zoom-level offset back toward 0 at speed 1.
    /// </summary>
    public void SetZoom(float f)
    {
        if (f == 0f)
        {
            this.zoom = this.defaultZoom;
        }
        else
        {
            this.zoom = f;
        }

        SetZoomLevel(0f, 1f);
    }

    /// <summary>
    /// Values other than 1 and 2 skip the pose change and only run Setup. Setup then moves the
    /// camera relative to the player, so the preset rotation sets the direction of the zoom offset.
    /// </summary>
    public void SetPreset(int preset = 1)
    {
        if (preset == 1)
        {
            camera.orthographic = false;
            camera.fieldOfView = mainFOV;
            camera.transform.position = mainPerspective;
            camera.transform.rotation = Quaternion.Euler(mainRot, 0, 0);

            updateDrawOnTop = true;
        }

        if (preset == 2)
        {
            camera.orthographic = false;
            camera.fieldOfView = mainFOV_2;
            camera.transform.position = mainPerspective_2;
            camera.transform.rotation = Quaternion.Euler(mainRot_2, 0, 0);

            updateDrawOnTop = true;
        }

        Setup();
    }

    public void ExecuteInstruction(CutsceneInstruction instruction)
    {
        // Clears the motion state so Smooth and Accelerating moves start from rest for each
        // instruction.
        _currentSpeed = 0f;
        _originalTargetVector = Vector3.zero;
        _lastDestinationMagnitude = 0f;

        CameraInstructionInfo info = instruction.cameraInfo;

        enableMovementDuringCinematics = info.enableMovement;

        if (skippingCutscene)
        {
            transitionMode = CameraTransitionType.Instant;
        }
        else
        {
            this.transitionMode = info.transition;
        }

        // A size of 0 keeps the current target size; a speed of 0 or less falls back to 1.
        if (info.targetOrthoSize != 0f)
        {
            this.targetOrthographicSize = info.targetOrthoSize;
        }

        if (info.cameraSpeed > 0f)
        {
            this._speedMod = info.cameraSpeed;
        }
        else
        {
            this._speedMod = 1f;
        }

        this.executingCutsceneAction = true;

        switch (info.state)
        {
            case CameraCutsceneAction.Start:
            {
                if (info.targetType == CinematicTarget.Object)
                {
                    this.StartCinematic(info.targetTransform, info.offset, info.zoom, info.letterbox, info.preventDamage, info.preventDrawing);
                }
                else
                {
                    // A Transform with a zero targetPosition is read once, as position plus
                    // offset, and becomes a fixed point that does not follow later movement. The
                    // non-object path uses the default damage and drawing prevention.
                    if (info.targetTransform != null &&
                        info.targetPosition == Vector3.zero)
                    {
                        this.StartCinematic(info.targetTransform.position + info.offset, info.zoom, info.letterbox);
                    }
                    else
                    {
                        this.StartCinematic(info.targetPosition, info.zoom, info.letterbox);
                    }
                }

                break;
            }
            case CameraCutsceneAction.Update:
            {
                if (info.targetType == CinematicTarget.Object)
                {
                    this.UpdateCinematic(info.targetTransform, info.offset, info.zoom);
                }
                else
                {
                    if(info.targetTransform != null &&
                        info.targetPosition == Vector3.zero)
                    {
                        this.UpdateCinematic(info.targetTransform.position + info.offset, info.zoom);
                    }
                    else
                    {
                        this.UpdateCinematic(info.targetPosition, info.zoom);
                    }
                }

                break;
            }
            case CameraCutsceneAction.End:
            {
                this.EndCinematic();
                // End completes at once, while Start, Update and Shake stay flagged until
                // FixedUpdate detects arrival.
                this.executingCutsceneAction = false;
                break;
            }
            case CameraCutsceneAction.Shake:
                {
                    this.Shake(info.shakeAmount, info.shakeDuration);
                    break;
                }
        }
    }

    /// <summary>
    /// Overwritten by the next ExecuteInstruction or EndCinematic.
    /// </summary>
    public void SetSpeedMod(float f)
    {
        _speedMod = f;
    }

    public void Disable()
    {
        this.camera.enabled = false;
    }

    public void Enable()
    {
        this.camera.enabled = true;
    }

    /// <summary>
    /// Removes the subscription made in Start, if the Messenger still exists.
    /// </summary>
    void OnDestroy()
    {
        instance = null;

        if(Messenger.instance)
        {
            Messenger.instance.Unsubscribe("camera", OnCameraMessage);
        }
    }

    /// <summary>
    /// Moves from the intro to player following: it snaps with Instant, then after 0.25 s switches
    /// to Decelerating. Starting _currentZoom equal to zoom (1.2) avoids zoom easing; with no level
    /// offset that is 1.2 * 130 + 20 = 176 units. The Animator is disabled so it stops driving the
    /// transform.
    /// </summary>
    public void IntroAdjust()
    {
        Player.instance.IntroFinished();

        endWhenTargetReached = false;
        endWhenTargetReachedCounter = 0f;

        SetTarget(Player.instance.transform);

        followPlayer = true;
        defaultZoom = 1f;

        _currentZoom = 1.2f;
        zoom = defaultZoom + 0.2f;
        targetOffset = Vector3.zero;
        _zoomOffset = transform.TransformDirection(new Vector3(0, 0, ((_currentZoom + zoomLevelOffset) * zMod) + baseOffset));

        transitionMode = CameraTransitionType.Instant;

        this.enabled = true;

        GetComponent<Animator>().enabled = false;

        StartCoroutine(IntroTransitionDelay(CameraTransitionType.Decelerating, 0.25f));

        _defaultShakePos = transform.position;
    }

    IEnumerator IntroTransitionDelay(CameraTransitionType t, float d = 1f)
    {
        yield return new WaitForSeconds(d);

        transitionMode = t;
    }

    /// <summary>
    /// speed scales the base rate of 0.1 per second that FixedUpdate uses.
    /// </summary>
    public void SetZoomLevel(float zoom, float speed = 1f)
    {
        _targetZoomLevelOffset = zoom;
        zoomLevelOffsetSpeed = speed;
    }

    public void ResetZoomLevel()
    {
        SetZoomLevel(0f);
    }


    public void OnCameraMessage(Message message)
    {
        if (message.message == "fadeout")
        {
            this.FadeCinematic(true);
        }
        else if (message.message == "fadein")
        {
            this.FadeCinematic(false);
        }
        else if (message.message == "boss")
        {
            // Repeating "boss" while already in final-boss mode restores the default yaw factor
            // and speed. The first "boss" keeps the current values, and the captured mid offset is
            // never cleared.
            if (finalBossBehavior)
            {
                finalBossRotationMod = 0.46f;
                finalBossRotationSpeed = 0.15f;
            }

            finalBossBehavior = true;
        }
        else if (message.message == "unboss")
        {
            finalBossBehavior = false;
            // Puts back the preset-1 pitch and drops any final-boss yaw.
            transform.rotation = Quaternion.Euler(mainRot, 0, 0);
        }
        else if (message.message == "restoreaudiolistener")
        {
            RestoreAudioListener();
        }
    }

    private void UpdateFinalBoss()
    {
        // Zero is the "unset" marker, so a player at exactly x 0 is read again every tick.
        if (_finalBossMidOffset == 0f) _finalBossMidOffset = Player.instance.transform.position.x;
    }

    public void SetBackgroundColor(Color color)
    {
        camera.backgroundColor = color;
    }

    /// <summary>
    /// Makes the current position the unshaken base, so FixedUpdate does not undo a position set
    /// elsewhere.
    /// </summary>
    public void ResetShakePos()
    {
        _defaultShakePos = transform.position;
    }

    /// <summary>
    /// Filled in Start once the player exists; before that, starting a cinematic cannot move the
    /// listener.
    /// </summary>
    private AudioListener _audioListener;
    private Vector3 _audioListenerOrigLocal;

    public void SkipCutscene()
    {
        StartCoroutine(SkipCutsceneSequence());
    }

    /// <summary>
    /// Does nothing outside a cutscene. The sequence is: fade out, wait 0.25 s, mute global volume,
    /// flag skipping so instructions run Instant, wait until EndCinematic clears inCutscene, wait,
    /// restore the volume saved before muting, wait, then fade back in.
    /// </summary>
    public IEnumerator SkipCutsceneSequence()
    {
        if(inCutscene)
        {
            FadeCinematic(true);

            float vol = AudioListener.volume;

            yield return new WaitForSeconds(0.25f);

            AudioListener.volume = 0f;

            _skippingCutscene = true;

            while (inCutscene)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.25f);

            _skippingCutscene = false;
            AudioListener.volume = vol;

            yield return new WaitForSeconds(0.25f);

            FadeCinematic(false);
        }
    }
}
