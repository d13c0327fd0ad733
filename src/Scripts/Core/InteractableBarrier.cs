/*
 * A destructible barrier whose health is the number of breakable pieces. Each interaction breaks
 * the next piece from the end of the array, plays the impact clip at that index, and sets _hp to
 * the remaining count. Once _hp reaches 0, the inherited Update calls OnDeath, and the object is
 * destroyed one second later. The rigidbody is kept kinematic.
 */
using UnityEngine;
using System.Collections;

public class InteractableBarrier : InteractableDestructable
{
    public Animator[] breakables;

    public AudioClip[] impactSounds;

    public Collider clickBounds;

    public bool isDead;

    int _breakablesCounter;

    AudioSource _audioSource;

    public override void Start()
    {
        base.Start();
        _audioSource = GetComponent<AudioSource>();
        _breakablesCounter = breakables.Length;
    }
    public override void Setup()
    {
        base.Setup();
        _rigidbody.isKinematic = true;
    }
    public override void OnInteraction()
    {
        base.OnInteraction();
        // The counter drops before indexing, so with 3 pieces the interactions break indices 2, 1
        // and 0 and leave _hp at 0. impactSounds needs at least as many entries as breakables.
        _breakablesCounter--;
        // Overwrites the damage that base.OnInteraction just subtracted, so tool power has no
        // effect on this barrier.
        _hp = _breakablesCounter;
        
        // Interactions after the last piece push the counter below zero and skip the array lookup.
        if (_breakablesCounter >= 0)
        {
            breakables[_breakablesCounter].SetTrigger("Break");
            _audioSource.PlayOneShot(impactSounds[_breakablesCounter]);
        }
    }
    public override void OnDeath()
    {
        base.OnDeath();
        StartCoroutine(WaitDestroy());
    }
    public IEnumerator WaitDestroy()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}
