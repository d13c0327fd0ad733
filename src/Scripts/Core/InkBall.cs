/*
 * A projectile that waits out a short spawn delay, then drifts along its launch direction while
 * also homing on the player's ground position. When it touches terrain it bursts into a spike
 * ring. Shoot resets and activates it, and Update moves it each frame unless a cutscene is
 * running. OnTriggerEnter switches it to the hit state, and once the ring has deactivated itself
 * the ball disables itself, which lets InkBallShooter reuse it. A "destroy" message carrying
 * "inkball" hides it early.
 */
using UnityEngine;

public class InkBall : MonoBehaviour
{
    public GameObject ballSprites;

    public InkSpikeRing spikeRing;

    public GameObject shadow;

    private Vector3 _direction;

    private bool _hit;

    private float _speed = 5;

    private float _homingSpeed = 5;

    public float spawnTime = 1;
    private float _spawnCounter;

    private Animator _animator;

    void Awake()
    {
        // Cached in Awake because Shoot calls Play on it.
        _animator = ballSprites.GetComponentInChildren<Animator>();
    }

    void Start()
    {
        spikeRing.gameObject.SetActive(false);
        Messenger.instance.Subscribe("destroy", OnDestroyMessage);
    }

    void Update()
    {
        if (MainCamera.instance.inCutscene)
        {
            return;
        }

        Vector3 move;

        // While the spawn countdown runs the ball stays in place, so the PowerUp animation started
        // by Shoot plays before it moves.
        if (_spawnCounter > 0)
        {
            _spawnCounter -= Time.deltaTime;
        }
        else if (_hit)
        {
            // Waits for InkSpikeRing to finish its attack and deactivate itself before freeing
            // this ball for reuse.
            if (!spikeRing.gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            // Both speeds are 5, so the ball covers up to 10 units per second when the launch
            // direction and the homing direction agree, and almost nothing when they oppose.
            move = _direction*Time.deltaTime*_speed;
            transform.position += move;

            Vector3 heading = Player.instance.transform.position;
            // Flattening the target to y = 0 also pulls the ball toward ground height as it homes.
            heading.y = 0;
            Vector3 m = (heading - transform.position).normalized;
            transform.position += m*Time.deltaTime*_homingSpeed;
        }

        // Runs in every state, so the shadow stays under the ball at y = 0 even during the spawn
        // delay.
        shadow.transform.position = new Vector3(transform.position.x, 0, transform.position.z);
    }

    public void Shoot(Vector3 origin, Vector3 direction)
    {
        _spawnCounter = spawnTime;

        _hit = false;

        transform.position = origin;
        _direction = direction;
        gameObject.SetActive(true);
        ballSprites.gameObject.SetActive(true);
        spikeRing.gameObject.SetActive(false);

        _animator.Play("PowerUp");

        shadow.gameObject.SetActive(true);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == LayerConstants.Terrain)
        {
            _hit = true;

            ballSprites.gameObject.SetActive(false);
            spikeRing.gameObject.SetActive(true);
            spikeRing.Attack();

            shadow.gameObject.SetActive(false);

            MainCamera.instance.Shake(.15f, 1);
        }
    }

    public void OnDestroyMessage(Message message)
    {
        if (message.message == "inkball")
        {
            // With _hit set and the ring inactive, the next Update after the spawn delay disables
            // the ball.
            _hit = true;

            ballSprites.gameObject.SetActive(false);
            spikeRing.gameObject.SetActive(false);
            shadow.gameObject.SetActive(false);
        }
    }

    public void OnDestroy()
    {
        // Messenger.instance can already be gone during teardown, so it is checked before
        // unsubscribing.
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("destroy", OnDestroyMessage);
        }
    }
}
