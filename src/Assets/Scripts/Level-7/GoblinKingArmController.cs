/*
 * Spreads a list of target points over the two arms. Hit stores the points and strikes the first
 * at once, then Update strikes the next one every hitTime seconds. Each point goes to the left or
 * right arm by which side of the controller it lies on, and only the final point can be
 * open-handed.
 */
using UnityEngine;

public class GoblinKingArmController : MonoBehaviour
{
    public Vector3[] hitTestPositions;
    public Transform[] hitTestTransforms;
    private Vector3[] _hitPositions;
    public bool useTestTransforms;
    public bool hitTestTrigger;

    public float hitTime = 1;
    public bool clawOnLast;

    public GoblinKingArm left;
    public GoblinKingArm right;

    public Animator anim;
    public bool isHitting;

    private int _hitIndex;
    private float _hitTimer = 0;

	private float _currentSpeed = 1;

	// Update is called once per frame
	private void Update ()
	{
        if (isHitting)
        {
            _hitTimer += Time.deltaTime;

            if(_hitTimer >= hitTime)
            {
                _hitTimer = 0;
                HitNext();
            }
        }
	}

    public void Hit(float time, bool clawOnLastHit = false, params Vector3[] positions)
    {
        isHitting = true;
        hitTime = time;
        clawOnLast = clawOnLastHit;
        _hitPositions = positions;
        _hitIndex = 0;
        _hitTimer = 0;
        HitNext();
    }

    /// <summary>
    /// Landmark positions are copied at call time, so later movement of those transforms does not
    /// change the targets.
    /// </summary>
    public void Hit(float time, bool clawOnLastHit = false, params Transform[] positionLandmarks)
    {
        isHitting = true;
        hitTime = time;
        clawOnLast = clawOnLastHit;
        _hitPositions = new Vector3[positionLandmarks.Length];
        for (int l = 0; l < positionLandmarks.Length; l ++)
        {
            _hitPositions[l] = positionLandmarks[l].position;
        }
        _hitIndex = 0;
        _hitTimer = 0;
        HitNext();
    }

    private void HitNext()
    {
        if (_hitIndex < _hitPositions.Length)
        {
			// Animator speed sits halfway between the arm speed and 1; for example, 1.6 gives 1.3.
			anim.speed = Mathf.Lerp(_currentSpeed, 1, 0.5f);
            float difference = _hitPositions[_hitIndex].x - transform.position.x;
            // A point level with the controller's x goes to the right arm.
            if (difference < 0 )
            {
                anim.SetTrigger("HitLeft");
                left.Hit(_hitPositions[_hitIndex], clawOnLast && _hitIndex == _hitPositions.Length - 1);
            }
            else
            {
                anim.SetTrigger("HitRight");
                right.Hit(_hitPositions[_hitIndex], clawOnLast && _hitIndex == _hitPositions.Length - 1);
            }
            _hitIndex ++;
        }
        // This also runs when the list is empty, so an empty call ends at once without a strike.
        if (_hitIndex >= _hitPositions.Length)
        {
            isHitting = false;
            _hitIndex = 0;
        }
    }

    public void SetArmSpeed(float f)
    {
        left.SetSpeed(f);
        right.SetSpeed(f);
    	_currentSpeed = f;
    }

    public void ResetArms()
    {
        left.Reset();
        right.Reset();
        isHitting = false;
        _hitIndex = 0;
    }
}
