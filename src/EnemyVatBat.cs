using UnityEngine;

// Sits on the bats that the ink vat of level 3 spawns (PuzzleControllerLevel3Bottom.SpawnBat).
// Such a bat does not start hanging from the ceiling: it flies up out of the vat first, with its
// EnemyBat switched off, then hands over to it and switches itself off.
// While this is still enabled the bat is still coming out of the vat (DrillDestroyZone removes those).
public class EnemyVatBat : MonoBehaviour
{
	public float riseTime = 1.5f;
	public Vector3 riseOffset = new Vector3(0f, 3f, -6f);

	private Creature _bat;
	private Animator _animator;
	private Vector3 _startPosition;
	private Vector3 _endPosition;
	private float _riseCounter;

	void Awake()
	{
		_bat = GetComponent<Creature>();
		if (_bat)
		{
			_bat.enabled = false;
		}
	}

	void Start()
	{
		_animator = GetComponentInChildren<Animator>();
		if (_animator)
		{
			_animator.SetBool("Flying", true);
		}
		_startPosition = transform.position;
		_endPosition = _startPosition + riseOffset;
	}

	void Update()
	{
		// Killed on the way up: let the creature play out its death.
		if (_bat && (_bat.currentAction == CreatureAction.Dying || _bat.currentAction == CreatureAction.Dead))
		{
			_bat.enabled = true;
			enabled = false;
			return;
		}

		_riseCounter += Time.deltaTime;
		float p = riseTime > 0f ? Mathf.Clamp01(_riseCounter / riseTime) : 1f;
		transform.position = Vector3.Lerp(_startPosition, _endPosition, Mathf.SmoothStep(0f, 1f, p));

		if (p >= 1f)
		{
			if (_bat)
			{
				_bat.enabled = true;
			}
			enabled = false;
		}
	}
}
