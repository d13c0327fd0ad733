/*
 * Adjusts the main camera's zoom while the player stands inside this trigger, and can also pin the
 * camera to a fixed point. CheckForPlayer records entry through the inherited playerIsPresent
 * flag. Update then pushes a zoom offset every frame, scaled down toward the zone's edge when
 * distanceSensitive is set. A cutscene, the player's death, or a drawing-only zone with no current
 * drawing clears the flag and hands the camera back to the player. Leaving the trigger resets the
 * zoom and, if a zoomPoint is set, restores player following at normal speed.
 */
using UnityEngine;

public class CameraZoomZone : PlayerTriggerPersistent
{
    public bool activeWhileDrawing;

    public bool distanceSensitive;

    public Transform zoomPoint;

    public float speed = 1f;

    public ZoomLevel level;

    private float _zoomOffset;

    private float _sqrDistance;

    private Collider _collider;

    public override void Start()
    {
        base.Start();
        _collider = GetComponent<Collider>();
        SphereCollider sphere = GetComponent<SphereCollider>();
        if (sphere)
        {
            // Despite the name, the radius is stored here and squared below, so the field ends up
            // holding a squared distance for the falloff in Update.
            _sqrDistance = sphere.radius;
        }
        else
        {
            // Without a sphere collider, the half-depth along z of the collider's world bounds
            // serves as the radius.
            _sqrDistance = _collider.bounds.extents.z;
        }
        _sqrDistance *= _sqrDistance;
        // Nearest maps to the largest offset and SuperMondoRidiculousFar to the most negative one;
        // any level not listed leaves the offset at 0.
        switch (level)
        {
        case ZoomLevel.Nearest:
            _zoomOffset = 2f;
            break;
        case ZoomLevel.Near:
            _zoomOffset = 1f;
            break;
        case ZoomLevel.Default:
            _zoomOffset = 0f;
            break;
        case ZoomLevel.Far:
            _zoomOffset = -0.125f;
            break;
        case ZoomLevel.Farthest:
            _zoomOffset = -0.35f;
            break;
        case ZoomLevel.SuperMondoRidiculousFar:
            _zoomOffset = -1f;
            break;
        }
    }

    public override void Update()
    {
        // Any one of these suspends the zone: a cutscene, a dead player, or a drawing-only zone
        // with no current drawing.
        if (MainCamera.instance.inCutscene || (Player.instance && Player.instance.isDead || (activeWhileDrawing && !DrawingManager.instance.currentDrawing)))
        {
            if (playerIsPresent)
            {
                playerIsPresent = false;
                // During a cutscene only the flag is cleared and the camera is left as the
                // cutscene set it.
                if (!MainCamera.instance.inCutscene)
                {
                    ResetZoomLevel();
                    MainCamera.instance.ExecuteInstruction(new CutsceneInstruction
                    {
                        cameraInfo = new CameraInstructionInfo
                        {
                            state = CameraCutsceneAction.End
                        }
                    });
                    MainCamera.instance.SetTarget(Player.instance.transform);
                    MainCamera.instance.SetSpeedMod(1f);
                    MainCamera.instance.followPlayer = true;
                }
            }
        }
        else if (playerIsPresent && (!activeWhileDrawing || DrawingManager.instance.currentDrawing))
        {
            float zoom = _zoomOffset;
            if (distanceSensitive)
            {
                float distanceSquared = DrawingUtilities.DistanceSquared(Player.instance.collider.bounds.center, _collider.bounds.center);
                // This is a linear falloff on squared distance. With radius 4 (_sqrDistance 16)
                // and the player 2 units from the centre, t = 1 - 4/16 = 0.75, so a Near zone's
                // offset of 1 becomes 0.75. At or beyond the radius, t clamps to 0.
                float t = Mathf.Clamp(1f - distanceSquared / _sqrDistance, 0f, 1f);
                zoom *= t;
            }
            MainCamera.instance.SetZoomLevel(zoom, speed);
            // With a zoomPoint, the camera stops following the player and is retargeted to the
            // point with speed modifier 15 and smooth transitions. This repeats every frame the
            // player is present.
            if (zoomPoint)
            {
                MainCamera.instance.followPlayer = false;
                MainCamera.instance.ExecuteInstruction(new CutsceneInstruction
                {
                    cameraInfo = new CameraInstructionInfo
                    {
                        state = CameraCutsceneAction.End
                    }
                });
                MainCamera.instance.SetSpeedMod(15f);
                MainCamera.instance.transitionMode = CameraTransitionType.Smooth;
                MainCamera.instance.SetTarget(zoomPoint);
            }
        }
    }

    public override void OnTriggerEnter(Collider other)
    {
        CheckForPlayer(other);
    }

    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        // This runs for any collider leaving the trigger, not only the player.
        ResetZoomLevel();
        if (zoomPoint && !MainCamera.instance.inCutscene)
        {
            MainCamera.instance.ExecuteInstruction(new CutsceneInstruction
            {
                cameraInfo = new CameraInstructionInfo
                {
                    state = CameraCutsceneAction.End
                }
            });
            MainCamera.instance.SetTarget(Player.instance.transform);
            MainCamera.instance.SetSpeedMod(1f);
            MainCamera.instance.followPlayer = true;
        }
    }

    public void ResetZoomLevel()
    {
        // Skips the camera reset when no zoom offset is currently applied.
        if (MainCamera.instance.zoomLevelOffset != 0f)
        {
            MainCamera.instance.ResetZoomLevel();
        }
    }

    public void CheckForPlayer(Collider other)
    {
        // Drawing-only zones ignore the player while nothing is being drawn.
        if (activeWhileDrawing && !DrawingManager.instance.currentDrawing)
        {
            return;
        }
        // Only a live player tagged "Player", outside a cutscene, sets the presence flag.
        if (MainCamera.instance.inCutscene || other.tag != "Player" || Player.instance.isDead)
        {
            return;
        }
        playerIsPresent = true;
    }
}
