/*
 * Fast-forwards the particle system by a random time within timeRange at start so that copies run
 * out of step.
 */
using UnityEngine;

public class ParticleRandomStart : MonoBehaviour
{
    public Vector2 timeRange = new Vector2(0, 1);

    void Start ()
    {
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();
        particleSystem.Simulate(Random.Range(timeRange.x, timeRange.y));
        particleSystem.Play();
    }
}
