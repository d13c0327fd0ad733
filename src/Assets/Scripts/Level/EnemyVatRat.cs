using UnityEngine;

// Sits on the rats that the ink vat of level 3 spawns (PuzzleControllerLevel3Bottom.SpawnRat, which
// hands it the elevator). Such a rat does not fight at once: with its creature script switched off it
// walks to the elevator, boards it and waits to be carried up. Once the elevator lets it off at the
// top it hands over to its creature script (EnemyRat) and switches itself off.
public class EnemyVatRat : MonoBehaviour
{
	public Elevator elevator;

	public float walkSpeed = 4f;
	public float boardDistance = 0.25f;

	private Creature _creature;
	private bool _boarded;
	private bool _riding;

	void Awake()
	{
		_creature = GetComponent<Creature>();
		if (_creature)
		{
			_creature.enabled = false;
		}
	}

	void Update()
	{
		if (!_creature)
		{
			enabled = false;
			return;
		}

		// Killed on the way: let the creature play out its death.
		if (_creature.currentAction == CreatureAction.Dying || _creature.currentAction == CreatureAction.Dead || !elevator)
		{
			HandOver();
			return;
		}

		if (_riding)
		{
			// The elevator parents its passenger to the car while riding and gives it back at the top.
			if (transform.parent != elevator.car)
			{
				HandOver();
			}
			return;
		}

		if (transform.parent == elevator.car)
		{
			_riding = true;
			SetMoving(false);
			return;
		}

		if (elevator.newCarriedEnemy == _creature)
		{
			_boarded = true;
			SetMoving(false);
			return;
		}
		if (_boarded)
		{
			// Stepped off again before the ride started.
			_boarded = false;
		}

		if (!elevator.idle)
		{
			SetMoving(false);
			return;
		}

		WalkTo(elevator.car.position);
	}

	private void WalkTo(Vector3 point)
	{
		Vector3 toPoint = point - transform.position;
		toPoint.y = 0f;
		float distance = toPoint.magnitude;
		if (distance <= boardDistance)
		{
			SetMoving(false);
			return;
		}

		float step = walkSpeed * Time.deltaTime;
		if (step > distance)
		{
			step = distance;
		}
		transform.position += toPoint / distance * step;
		Face(toPoint.x);
		SetMoving(true);
	}

	private void Face(float directionX)
	{
		EnemyMoving moving = _creature as EnemyMoving;
		Transform flipped = moving && moving.spriteGroup ? moving.spriteGroup.transform : transform;
		Vector3 scale = flipped.localScale;
		if ((directionX < 0f && scale.x > 0f) || (directionX > 0f && scale.x < 0f))
		{
			scale.x = -scale.x;
			flipped.localScale = scale;
		}
	}

	private void SetMoving(bool moving)
	{
		if (_creature.animator)
		{
			_creature.animator.SetBool("Moving", moving);
		}
	}

	private void HandOver()
	{
		_creature.enabled = true;
		enabled = false;
	}
}
