/*
 * Pans the camera to a new target each time the credits controller's instruction index moves past
 * the camera's own position index, and reveals the scrolling text once the credits have finished.
 * Each pan keeps the camera's z and changes only x and y, eased over _moveTime seconds with
 * SmoothStep.
 */
using UnityEngine;

public class CreditsCameraTest : MonoBehaviour
{
    public void Start()
    {
        // Starting the timer at its end value means no pan runs until the first step is taken.
        _moveTimer = _moveTime;
    }

    // Update is called once per frame
    private void Update()
    {
        // Only one step is taken per frame, so if the controller jumps ahead by two the camera
        // catches up over two frames, restarting the pan each time.
        if (CreditsController.instance.instructionIndex > _positionIndex)
        {
            _positionIndex++;
            _startPos = transform.position;
            _endPos = _startPos;
            _endPos.x = targets[_positionIndex].position.x;
            _endPos.y = targets[_positionIndex].position.y;
            _moveTimer = 0.0f;
        }
        else if (_moveTimer < _moveTime)
        {
            _moveTimer += Time.deltaTime;
            transform.position = Vector3.Lerp(_startPos, _endPos, Mathf.SmoothStep(0, 1, _moveTimer / _moveTime));
        }

        // The text is switched on once, when it is inactive and the controller reports that it is
        // done.
        if (!scrollingText.activeInHierarchy && CreditsController.instance.finished)
        {
            scrollingText.SetActive(true);
        }
    }

    private float _moveTime = 1.0f;

    private int _positionIndex;
    public Transform[] targets;
    public GameObject scrollingText;

    private float _moveTimer;
    private Vector3 _startPos;
    private Vector3 _endPos;
}
