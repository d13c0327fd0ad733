/*
 * Three rings of spikes, with 8, 12 and 16 spikes at radii 3.5, 6 and 8.5, that erupt outward in
 * stages. A sphere trigger collider grows to match the outermost active ring. Awake builds and
 * lays out the spikes. Attack shows the first ring, and Update shows the second after 0.25 s and
 * the third after 0.5 s, then hides everything at 1.5 s and deactivates the object. InkBall
 * watches for that deactivation before disabling itself.
 */
using UnityEngine;

public class InkSpikeRing : MonoBehaviour
{
    public GameObject inkSpike;

    private Animator[] _spikes;

    private bool _attacking;

    private float _attackCounter;

    private SphereCollider _sphereCollider;

    private float _attackTime = 1.5f;

    private int _ringsLaunched;

    public AudioSource audio;

    private int _ring1 = 8;
    private int _ring2 = 12;
    private int _ring3 = 16;

    private int _ringTotal;

    private float _ringTime;

    private void Awake()
    {
        audio = GetComponent<AudioSource>();

        _ringTotal = _ring1 + _ring2 + _ring3;

        // The loop starts at 1 and spawns 35 spikes, so the layout below relies on one Animator
        // already sitting under this object to make 36.
        for (int i = 1; i < _ringTotal; i++)
        {
            Instantiate(inkSpike).transform.parent = transform;
        }

        _spikes = GetComponentsInChildren<Animator>();

        for (int i = 0; i < _ring1; i++)
        {
            // For ring 1, t = i / 8, giving 45° steps; sin goes on x and cos on z, so spike 0 sits
            // on +z.
            float t = i / (float)_ring1;

            float angle = Mathf.Deg2Rad * t * 360.0f;

            Vector3 target = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));

            _spikes[i].transform.localPosition = target * 3.5f;
            _spikes[i].gameObject.SetActive(false);
        }
        
        for (int i = _ring1; i < _ring1 + _ring2; i++)
        {
            // Subtracting the ring's start index restarts t at 0 for each ring; ring 2 steps 30°
            // and ring 3 steps 22.5°.
            float t = (i - _ring1) / (float)_ring2;

            float angle = Mathf.Deg2Rad * t * 360.0f;

            Vector3 target = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));

            _spikes[i].transform.localPosition = target * 6.0f;
            _spikes[i].gameObject.SetActive(false);
        }

        for (int i = _ring1 + _ring2; i < _ringTotal; i++)
        {
            float t = (i - (_ring1 + _ring2)) / (float)_ring3;

            float angle = Mathf.Deg2Rad*t*360.0f;

            Vector3 target = new Vector3(Mathf.Sin(angle), 0, Mathf.Cos(angle));

            _spikes[i].transform.localPosition = target*8.5f;
            _spikes[i].gameObject.SetActive(false);
        }

        // _ringTime = 1.5 - 1 = 0.5 s; ring 2 launches at half of it and ring 3 at all of it.
        _ringTime = _attackTime - 1;

        _sphereCollider = GetComponent<SphereCollider>();
    }

    private void Update()
    {
        if (_attacking)
        {
            _attackCounter += Time.deltaTime;

            // Attack sets _ringsLaunched to 1, so this branch fires once, when the counter first
            // passes 0.25 s.
            if (_attackCounter > _ringTime/2f && _ringsLaunched < 2)
            {
                _ringsLaunched++;

                for (int i = _ring1; i < _ring1 + _ring2; i++)
                {
                    _spikes[i].gameObject.SetActive(true);
                    _spikes[i].Play("Default", 0, 0);
                }

                // The last ring-2 spike lies 6 units from the center, so the trigger now covers
                // ring 2.
                _sphereCollider.radius = Vector3.Distance(_spikes[_ring1 + _ring2 - 1].transform.localPosition, Vector3.zero);
            }

            else if (_attackCounter > _ringTime && _ringsLaunched < 3)
            {
                // Fires once after 0.5 s; being an else branch, it cannot run in the same frame as
                // the ring-2 stage.
                _ringsLaunched++;

                for (int i = _ring1 + _ring2; i < _ringTotal; i++)
                {
                    _spikes[i].gameObject.SetActive(true);
                    _spikes[i].Play("Default", 0, 0);
                }

                // Grows the trigger to 8.5 units, the ring-3 radius.
                _sphereCollider.radius = Vector3.Distance(_spikes[_ringTotal - 1].transform.localPosition, Vector3.zero);
            }

            // After 1.5 s all 36 spikes are hidden and the object deactivates, which is the signal
            // InkBall waits for.
            if (_attackCounter > _attackTime)
            {
                _attacking = false;

                for(int i = 0; i < _ringTotal; i++)
                {
                    _spikes[i].gameObject.SetActive(false);
                }

                gameObject.SetActive(false);
            }
        }
    }
    public void Attack()
    {
        _attackCounter = 0;
        _attacking = true;

        _sphereCollider.radius = 0;

        for (int i = 0; i < _ring1; i++)
        {
            _spikes[i].gameObject.SetActive(true);
            _spikes[i].Play("Default", 0, 0);
        }

        // Sets the trigger to 3.5 units, the radius of ring 1.
        _sphereCollider.radius = Vector3.Distance(_spikes[_ring1 - 1].transform.localPosition, Vector3.zero);

        // Marks ring 1 as launched so that the Update stages count on from it.
        _ringsLaunched = 1;

        audio.time = 0;
        audio.PlayScheduled(0.01);
    }
}
