/*
 * Fast-forwards the particle system by time seconds at start so it appears already running.
 */
using UnityEngine;

public class ParticlePresimulate : MonoBehaviour
{
    public float time = 30f;

    void Start ()
    {
        ParticleSystem particleSystem = GetComponent<ParticleSystem>();
        particleSystem.Simulate(time);
        particleSystem.Play();
    }
}
