/*
 * Plays every child particle system at once, either through Play or by setting playTrigger, which
 * Update consumes and clears.
 */
using UnityEngine;

public class ParticleGroup : MonoBehaviour
{
    private ParticleSystem[] _parts;

    public bool playTrigger;

    void Start () {
        _parts = GetComponentsInChildren<ParticleSystem>();
    }

    void Update () {
        if (playTrigger) {
            playTrigger = false;
            Play();
        }
    }

    public void Play () {
        for (int i = 0; i < _parts.Length; i++)
        {
            _parts[i].Play();
        }
    }
}
