/*
 * Adds a power requirement to an interactable: interaction passes to the base class only while
 * every Wireable in powerBoxes is activated. Start and Update keep the powered flag, the red and
 * green lights and the power-gain and power-loss clips in step with the boxes. When unpowered, an
 * interaction only plays the no-power clip.
 */
using UnityEngine;

public class PoweredInteractable : InteractableDestructable
{
    public Wireable[] powerBoxes;

    public bool powered;

    public GameObject redLight;
    public GameObject greenLight;

    public AudioClip justPoweredClip;
    public AudioClip powerLostClip;
    public AudioClip interactNoPowerClip;

    public override void Start()
    {
        base.Start();

        // With no power boxes the object is powered from the start, and the Update loop over the
        // empty array never turns it off.
        if (powerBoxes.Length < 1)
        {
            powered = true;
        }

        // Only the light that does not match the starting state is switched off; the other keeps
        // its scene state.
        if (!powered)
        {
            if (greenLight)
            {
                greenLight.SetActive(false);
            }            
        }
        else
        {
            if (redLight)
            {
                redLight.SetActive(false);
            }
        }
    }

    public override void Update()
    {
        base.Update();

        if (!powered)
        {
            bool allPowered = true;
            for (int i = 0; i < powerBoxes.Length; i++)
            {
                if (!powerBoxes[i].activated)
                {
                    allPowered = false;
                }
            }
            if (allPowered)
            {                
                powered = true;
                if (greenLight)
                {
                    greenLight.SetActive(true);
                }
                if (redLight)
                {
                    redLight.SetActive(false);
                }
                if (audioSource && justPoweredClip)
                {
                    audioSource.PlayOneShot(justPoweredClip);
                }
            }
        }
        else
        {
            for (int i = 0; i < powerBoxes.Length; i++)
            {
                // Any single inactive box cuts power, switches the lights to red and plays the
                // loss clip.
                if (!powerBoxes[i].activated)
                {
                    powered = false;
                    if (greenLight)
                    {
                        greenLight.SetActive(false);
                    }
                    if (redLight)
                    {
                        redLight.SetActive(true);
                    }
                    if (audioSource && powerLostClip)
                    {
                        audioSource.PlayOneShot(powerLostClip);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Picks interactClip when powered and interactNoPowerClip otherwise, skipping an unassigned
    /// clip or a missing audioSource.
    /// </summary>
    public override void PlayInteractionSound()
    {
        if (audioSource)
        {
            if (powered)
            {
                if (interactClip)  audioSource.PlayOneShot(interactClip);
            }
            else
            {
                if (interactNoPowerClip) audioSource.PlayOneShot(interactNoPowerClip);
            }
        }
    }

    public override void OnInteraction()
    {
        if (powered)
        {
            base.OnInteraction();
        }
        else
        {
            PlayInteractionSound();
        }
    }
}
