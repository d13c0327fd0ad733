using UnityEngine;

// The elevator of level 3's lower lab. An enemy that walks onto it while it waits at the bottom
// becomes newCarriedEnemy; PuzzleControllerLevel3Bottom then has the evil friend press the button,
// which calls EnemyAscend: the car carries the enemy up, lets it off at the top and comes back down.
public class Elevator : MonoBehaviour
{
    enum ElevatorState
    {
        Bottom,
        Ascending,
        Top,
        Descending
    }

    // The moving car (this object when not set); the enemy rides on it.
    public Transform car;

    // How far the car rises.
    public float height = 10f;
    public float speed = 4f;

    // Seconds the car waits at the top before going back down.
    public float waitAtTop = 1.5f;

    public ElevatorGearBox gearBox;

    // The enemy that boarded and waits to be sent up (null when nobody is aboard).
    [HideInInspector]
    public Creature newCarriedEnemy;

    ElevatorState _state = ElevatorState.Bottom;
    Vector3 _bottomPosition;
    float _topTimer;

    Creature _carriedEnemy;
    Transform _carriedEnemyParent;
    bool _carriedEnemyWasKinematic;

    // Waiting at the bottom with nobody aboard: ready for a new enemy.
    public bool idle
    {
        get { return _state == ElevatorState.Bottom && newCarriedEnemy == null; }
    }

    void Awake()
    {
        if (!car)
        {
            car = transform;
        }
        _bottomPosition = car.position;
    }

    void Update()
    {
        switch (_state)
        {
            case ElevatorState.Ascending:
                if (MoveCar(_bottomPosition + Vector3.up * height))
                {
                    ReleaseEnemy();
                    _topTimer = waitAtTop;
                    _state = ElevatorState.Top;
                    SetGearsTurning(false);
                }
                break;

            case ElevatorState.Top:
                _topTimer -= Time.deltaTime;
                if (_topTimer <= 0f)
                {
                    _state = ElevatorState.Descending;
                    SetGearsTurning(true);
                }
                break;

            case ElevatorState.Descending:
                if (MoveCar(_bottomPosition))
                {
                    _state = ElevatorState.Bottom;
                    SetGearsTurning(false);
                }
                break;

            case ElevatorState.Bottom:
                // an enemy killed while waiting aboard no longer counts
                if (newCarriedEnemy != null && (!newCarriedEnemy || IsDead(newCarriedEnemy)))
                {
                    newCarriedEnemy = null;
                }
                break;
        }
    }

    // Sends the car up with enemy aboard, or with the enemy that boarded when enemy is null.
    public void EnemyAscend(Creature enemy)
    {
        if (_state != ElevatorState.Bottom)
        {
            return;
        }

        if (enemy)
        {
            newCarriedEnemy = enemy;
        }

        if (newCarriedEnemy && !IsDead(newCarriedEnemy))
        {
            _carriedEnemy = newCarriedEnemy;
            _carriedEnemyParent = _carriedEnemy.transform.parent;
            _carriedEnemy.transform.parent = car;

            Rigidbody body = _carriedEnemy.GetComponent<Rigidbody>();
            if (body)
            {
                _carriedEnemyWasKinematic = body.isKinematic;
                body.isKinematic = true;
            }
        }
        newCarriedEnemy = null;

        _state = ElevatorState.Ascending;
        SetGearsTurning(true);
    }

    void OnTriggerEnter(Collider other)
    {
        // only an enemy's body boards: its sight and attack triggers reach far beyond it
        if (_state != ElevatorState.Bottom || newCarriedEnemy != null || other.isTrigger)
        {
            return;
        }

        Creature enemy = other.GetComponentInParent<Creature>();
        if (enemy && !IsDead(enemy))
        {
            newCarriedEnemy = enemy;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (_state == ElevatorState.Bottom && newCarriedEnemy && !other.isTrigger && other.GetComponentInParent<Creature>() == newCarriedEnemy)
        {
            newCarriedEnemy = null;
        }
    }

    // Moves the car towards target; true once it is there.
    bool MoveCar(Vector3 target)
    {
        car.position = Vector3.MoveTowards(car.position, target, speed * Time.deltaTime);
        return car.position == target;
    }

    // Lets the carried enemy off at the top.
    void ReleaseEnemy()
    {
        if (_carriedEnemy)
        {
            _carriedEnemy.transform.parent = _carriedEnemyParent;

            Rigidbody body = _carriedEnemy.GetComponent<Rigidbody>();
            if (body)
            {
                body.isKinematic = _carriedEnemyWasKinematic;
            }
        }
        _carriedEnemy = null;
        _carriedEnemyParent = null;
    }

    void SetGearsTurning(bool turning)
    {
        if (gearBox)
        {
            gearBox.SetTurning(turning);
        }
    }

    static bool IsDead(Creature creature)
    {
        return creature.currentAction == CreatureAction.Dying || creature.currentAction == CreatureAction.Dead;
    }
}
