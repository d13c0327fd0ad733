/*
 * Fires InkBalls at the player on a fixed interval. Update counts down and calls ShootInkBall,
 * which reuses any inactive ball in the list before instantiating a new one. The pool therefore
 * grows only to the number of balls in flight at once. Toggle and Disable flip the component's
 * enabled flag, which halts Update and so pauses the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class InkBallShooter : MonoBehaviour
{
    public bool shootTrigger;

    public InkBall inkBallPrefab;

    private List<InkBall> _inkBalls = new List<InkBall>();

    private float _shootTime = 8;
    /// <summary>
    /// The first shot comes 8 seconds after the shooter starts updating.
    /// </summary>
    private float _shootCounter = 8;

    public AudioSource audio;

    private void Awake()
    {
        audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (_shootCounter > 0)
        {
            _shootCounter -= Time.deltaTime;
        }
        else
        {
            ShootInkBall();
            _shootCounter = _shootTime;
        }
    }

    public void SetDelay(float delay)
    {
        // Resets both the interval and the running countdown, so the next shot waits the full new
        // delay.
        _shootTime = _shootCounter = delay;
    }

    public void ShootInkBall()
    {
        InkBall current = null;

        // An inactive ball is free because InkBall deactivates itself after its hit or destroy
        // sequence.
        for (int i = 0; i < _inkBalls.Count; i++)
        {
            if (!_inkBalls[i].gameObject.activeInHierarchy)
            {
                current = _inkBalls[i];
                break;
            }
        }

        if (!current)
        {
            current = Instantiate<InkBall>(inkBallPrefab);
            _inkBalls.Add(current);
        }

        Vector3 heading = Player.instance.transform.position;
        heading.y = 0;

        // The direction points from the shooter to the player's position flattened to y = 0.
        Vector3 direction = (heading - transform.position).normalized;

        current.Shoot(transform.position, direction);
        audio.Play();
        audio.PlayScheduled(0.01);
    }

    public void Toggle()
    {
        enabled = !enabled;
    }

    public void Disable()
    {
        enabled = false;
    }
}
