/*
 * A destructible that loses no health: its OnInteraction replaces the base one without calling it.
 * It dies when a different actor interacts while the miner NPC is chopping, or when testTrigger is
 * set in the inspector. The miner's own interactions play the interaction sound and chop
 * particles. On death it destroys, shows and hides configured objects.
 */
using UnityEngine;

public class InteractableMiner : InteractableDestructable
{
    public bool testTrigger;

    public NPC miner;

    public ParticleSystem[] chopParticles;
    public GameObject particlesOnDestroy;

    public GameObject[] destroyObjects;
    public GameObject[] disableObjects;

    public AudioClip interactFailClip;

    public override void Update()
    {
        base.Update();

        if (testTrigger)
        {
            testTrigger = false;
            OnDeath();
        }
    }

    public override void OnInteraction()
    {
        // When the recorded actor is the miner itself, the interaction is only feedback and never
        // damages.
        if (_lastActor == miner)
        {
            PlayInteractionSound();
            PlayChopParticles();
        }
        else if (miner.currentAction == StickmanAction.Chopping)
        {
            // Any other actor kills it outright, but only while the miner is in the Chopping
            // action.
            OnDeath();
        }
        else if(interactFailClip)
        {
            audioSource.PlayOneShot(interactFailClip);
        }
    }

    public override void OnDeath()
    {
        base.OnDeath();

        if (destroyObjects != null)
        {
            for (int i = 0; i < destroyObjects.Length; i++)
            {
                Destroy(destroyObjects[i]);
            }
            // Clearing the array keeps a repeated OnDeath from destroying these objects again.
            destroyObjects = null;
        }

        if (particlesOnDestroy)
        {
            particlesOnDestroy.SetActive(true);
        }

        // disableObjects is iterated without a null check, so it must be assigned.
        for(int i = 0; i < disableObjects.Length; i++)
        {
            disableObjects[i].SetActive(false);
        }
    }

    public void PlayChopParticles()
    {
        foreach(ParticleSystem ps in chopParticles)
        {
            ps.Play();
        }
    }
}
