using System.Collections;
using UnityEngine;

// Turns the object to face the main camera every LateUpdate.
// x: follow the camera's pitch (tilt), y: follow its yaw (turn); an axis not followed keeps the
// object's own starting angle. xRotationOffset is added to the pitch. dampenAmount smooths the
// turn (1 = snap, 0.5 = half the remaining angle per frame). Without forceUpdate the rotation is
// only recomputed when the camera or the object moved or the object has not reached its target.
public class Billboard : MonoBehaviour
{
    public bool x;
    public bool y;
    public float xRotationOffset;
    [Range(0f, 1f)]
    public float dampenAmount = 1f;
    public bool forceUpdate;
    public float disableTime = 0.5f;

    private Vector3 _startEuler;
    private bool _started;
    private bool _disabling;
    private bool _settled;
    private Vector3 _lastCameraPosition;
    private Quaternion _lastCameraRotation;
    private Vector3 _lastPosition;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (!_started)
        {
            _startEuler = transform.rotation.eulerAngles;
            _started = true;
        }
    }

    public void LateUpdate()
    {
        if (_disabling)
        {
            return;
        }

        Camera cam = GetCamera();
        if (!cam)
        {
            return;
        }

        Vector3 cameraPosition = cam.transform.position;
        Quaternion cameraRotation = cam.transform.rotation;
        bool moved = cameraPosition != _lastCameraPosition || cameraRotation != _lastCameraRotation || transform.position != _lastPosition;
        if (!forceUpdate && !moved && _settled)
        {
            return;
        }

        _lastCameraPosition = cameraPosition;
        _lastCameraRotation = cameraRotation;
        _lastPosition = transform.position;

        Quaternion target = GetTargetRotation();
        if (dampenAmount >= 1f)
        {
            transform.rotation = target;
        }
        else
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, target, Mathf.Clamp01(dampenAmount));
        }
        _settled = Quaternion.Angle(transform.rotation, target) < 0.01f;
    }

    // The rotation that faces the camera (what LateUpdate turns toward).
    public Quaternion GetTargetRotation()
    {
        Init();

        Camera cam = GetCamera();
        if (!cam)
        {
            return transform.rotation;
        }

        Vector3 away = transform.position - cam.transform.position;
        Vector3 look = away.sqrMagnitude > 0.0001f ? Quaternion.LookRotation(away).eulerAngles : cam.transform.rotation.eulerAngles;

        float pitch = (x ? look.x : _startEuler.x) + xRotationOffset;
        float yaw = y ? look.y : _startEuler.y;
        return Quaternion.Euler(pitch, yaw, _startEuler.z);
    }

    // Turns the object back to its starting rotation, then switches the billboard off.
    public IEnumerator Disable()
    {
        _disabling = true;
        Quaternion from = transform.rotation;
        Quaternion to = Quaternion.Euler(_startEuler);
        float time = 0f;
        while (time < disableTime)
        {
            time += Time.deltaTime;
            transform.rotation = Quaternion.Slerp(from, to, time / disableTime);
            yield return null;
        }
        transform.rotation = to;
        _disabling = false;
        _settled = false;
        enabled = false;
    }

    private void OnEnable()
    {
        _settled = false;
    }

    private Camera GetCamera()
    {
        if (MainCamera.instance && MainCamera.instance.camera)
        {
            return MainCamera.instance.camera;
        }
        return Camera.main;
    }
}
