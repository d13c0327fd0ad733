/*
 * A lantern that reacts to rain. The first rain starts its animation, and 2 seconds later its
 * rigidbody becomes non-kinematic so it falls. Any collision freezes it again and plays a landing
 * sound, and a secret lantern also notifies the music controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DLCLantern : Rainable
{
    public AudioSource audio;
    public Collider collider;
    public Rigidbody rigidbody;
    public List<EventDelegate> callMethods = new List<EventDelegate>();
	public AudioClip landSound;

    public bool secret = false;

    private Animator _animator;

    private float _rainTime = 2f;
	
	// Use this for initialization
	void Start ()
    {
        audio = GetComponent<AudioSource>();
        collider = GetComponent<Collider>();
        rigidbody = GetComponent<Rigidbody>();
        _animator = GetComponentInChildren<Animator>();
	}
	
    public override void OnRain()
    {
        // hasBeenRained is read before base.OnRain runs, and it gates the animation and the fall.
        if (!hasBeenRained)
        {
            _animator.SetTrigger("Rain");
            StartCoroutine(Fall());
        }

        // The delegates fire on every rain call, not just the first.
        if(callMethods != null && callMethods.Count > 0)
            EventDelegate.Execute(callMethods);

        base.OnRain();
    }

    public IEnumerator Fall()
    {
        yield return new WaitForSeconds(_rainTime);
        rigidbody.isKinematic = false;
    }

    public void OnCollisionEnter(Collision collision)
    {
        // Turning kinematic again leaves the lantern where it hit. The current audio is stopped so
        // the landing sound plays alone.
        rigidbody.isKinematic = true;
		audio.Stop ();
		audio.PlayOneShot(landSound);

        if (secret && MusicController.instance)
        {
            MusicController.instance.SecretFind();
        }
    }
}
