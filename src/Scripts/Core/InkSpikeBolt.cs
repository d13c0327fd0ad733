/*
 * A line of 16 ink spikes that erupt one after another from this object toward the player, hurting
 * the player near the newest spikes. Start builds the spike pool and then deactivates the object.
 * Attack, called directly or through attackTrigger, lays out a randomly jittered path, reactivates
 * the object and starts the timer. Update reveals spikes at a fixed interval, checks the player's
 * distance against the newest ones, and hides everything once _attackTime passes. Attack depends
 * on Start having filled _spikes.
 */
using UnityEngine;

public class InkSpikeBolt : MonoBehaviour
{
    public GameObject inkSpike;

    private Animator[] _spikes;

    public bool attackTrigger;

    private bool _attacking;

    private float _attackCounter;

    public float damage = 1;

    private float _attackTime = 2;

    public AudioSource audio;

    private int _spikeTotal = 16;
    private float _spikeCounter;
    private float _spikeTime;
    private int _currentSpike;

    public void Start()
    {
        audio = GetComponent<AudioSource>();
        // _spikes has a fixed length of _spikeTotal, and every index is filled in the loop below.
        _spikes = new Animator[_spikeTotal];

        for(int i = 0; i < _spikeTotal; i++)
        {
            GameObject bskip = Instantiate(inkSpike);
            bskip.transform.parent = transform;
            _spikes[i] = bskip.GetComponent<Animator>();

            _spikes[i].gameObject.SetActive(false);
        }

        // (2 - 1) / 16 = 0.0625 s per spike, so all spikes appear in roughly the first second and
        // stay visible until the 2 s end.
        _spikeTime = (_attackTime - 1) / _spikeTotal;

        gameObject.SetActive(false);
    }

    public void Update()
    {
        if (attackTrigger)
        {
            attackTrigger = false;
            Attack();
        }

        if (_attacking)
        {
            _attackCounter += Time.deltaTime;

            // Each spike appears once its interval has passed since the previous one, with the
            // counter reset each time.
            if (_currentSpike < _spikeTotal)
            {
                _spikeCounter += Time.deltaTime;
                if (_spikeCounter > _spikeTime)
                {
                    _spikes[_currentSpike].gameObject.SetActive(true);
                    _spikes[_currentSpike].Play("Default", 0, 0);
                    _currentSpike++;
                    _spikeCounter = 0;
                }
            }

            // Only the last four revealed spikes can hurt: with 10 revealed, indices 6 to 9 are
            // checked; with fewer than four, the check starts at 0.
            int activeSpike = Mathf.Clamp(_currentSpike - 4, 0, _spikeTotal - 1);

            Vector3 player = Player.instance.transform.position;
            // Putting the player at the spikes' height makes the 1-unit check a horizontal
            // distance.
            player.y = _spikes[0].transform.position.y;

            for (int i = activeSpike; i < _currentSpike; i++)
            {
                if (Vector3.Distance(player, _spikes[i].transform.position) < 1f)
                {
                    // Each spike within range calls Hurt on every frame, so standing between two
                    // spikes triggers two calls per frame.
                    Player.instance.Hurt(damage, DamageSource.Ink);
                }
            }

            // After 2 s every spike is hidden and the object deactivates until the next Attack.
            if (_attackCounter > _attackTime)
            {
                _attacking = false;

                for(int i = 0; i < _spikes.Length; i++)
                {
                    _spikes[i].gameObject.SetActive(false);
                }

                gameObject.SetActive(false);
            }
        }
    }
    public void Attack()
    {
        gameObject.SetActive(true);

        _attackCounter = 0;
        _attacking = true;

        Vector3 target = Player.instance.transform.position;

        // Resetting spike 0 to local zero makes prev below start from this object's position.
        _spikes[0].transform.localPosition = Vector3.zero;
        Vector3 leader = _spikes[0].transform.position;
        target.y = leader.y;

        Vector3 prev = _spikes[0].transform.position;
        // Aims from this object toward the player, whose target height was matched to the spikes.
        Vector3 direction = (target - transform.position).normalized;

        for (int i = 0; i < _spikeTotal; i++)
        {
            Vector3 temp = direction;

            // Even steps add and odd steps subtract a random 0 to 1 on x and z, so the path
            // zigzags around the heading.
            if (i % 2 == 0)
            {
                temp += new Vector3(Random.Range(0f, 1f), 0, Random.Range(0f, 1f));
            }
            else
            {
                temp -= new Vector3(Random.Range(0f, 1f), 0, Random.Range(0f, 1f));
            }

            temp.Normalize();

            // Each spike is placed 2.5 units from the previous one; spike 0 is measured from the
            // object's position, so it sits 2.5 units out.
            _spikes[i].transform.position = prev + (temp * 2.5f);
            prev = _spikes[i].transform.position;
        }

        _currentSpike = 0;
        _spikeCounter = 0;

        // Rewinds the clip so every attack plays its sound from the start.
        audio.time = 0;
        audio.PlayScheduled(0.01);
    }
}
