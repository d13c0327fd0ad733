/*
 * Moves along x at 10 units per second while tumbling, in the direction goRight chooses. Hitting a
 * solid collider not tagged Terrain or IgnoreTumbleweed plays Die and, 0.55 s later, Reset parks
 * it at x = 300 in the Rest state. Passing x = -100 also resets it.
 */
using UnityEngine;

public class Tumbleweed : MonoBehaviour {

    public bool tumbling;
    public bool goRight;
    private float _tumbleCounter;
    private Animator _animator;
    private bool _dying;
    private float _dyingCounter;

	void Start () {
        _animator = GetComponentInChildren<Animator>();
	}
	
	void Update () {

        if (_dying) 
        {
            if (_dyingCounter > 0)
            {
                _dyingCounter -= Time.deltaTime;
            }
            else
            {
                // Reset runs without waiting for the next tumble check.
                Reset();
            }
        }

        if (tumbling)
        {
            Vector3 position = transform.position;

            if (goRight) position.x += 10 * Time.deltaTime;
            else position.x -= 10 * Time.deltaTime;

            transform.position = position;

            // Only the left limit is checked.
            if (position.x < -100)
            {
                Reset();
            }
        }
	}

    public void Reset()
    {
        // y and z are kept; only x moves to the parking spot.
        Vector3 position = transform.position;
        tumbling = false;
        _dying = false;
        _animator.SetTrigger("Rest");
        position.x = 300;
        transform.position = position;
    }

    public void Tumble()
    {
        tumbling = true;
        _animator.SetTrigger("Tumble");
    }

    void OnTriggerEnter(Collider collider)
    {
        if (!collider.isTrigger && collider.tag != "Terrain" && collider.tag != "IgnoreTumbleweed")
        {
            _dying = true;
            _dyingCounter = 0.55f;
            tumbling = false;
            _animator.SetTrigger("Die");
        }
    }
}
