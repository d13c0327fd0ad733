/*
 * Hides a Nest behind a rock: Start disables the Nest and sets the Hidden animation trigger until
 * Break is run.
 */
using UnityEngine;
using System.Collections;

public class DragonNestRock : MonoBehaviour {
	public Collider boxCollider;
	private Animator _anim;
	private ParticleSystem[] _particles;
	private Nest _nest;
	private AudioSource _audioSource;
	public AudioClip smashNest;
	private bool _broken = false;
	public bool broken {
		get {
			return _broken;
		}
	}
	
	// Use this for initialization
	public void Start () {
		_nest = GetComponent<Nest>();
		_nest.enabled = false;
		_anim = GetComponentInChildren<Animator>();
		_anim.SetTrigger("Hidden");
		_particles = GetComponentsInChildren<ParticleSystem>();
		_audioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Meant to run as a coroutine. It sets broken at once and plays the particles. The smash sound
	/// follows after 0.65 s, and after 1.5 s in total the Break trigger fires, the collider and
	/// this component switch off and the Nest is enabled.
	/// </summary>
	public IEnumerator Break(){
		_broken = true;

		foreach (var particle in _particles){
			particle.Play();
		}

		yield return new WaitForSeconds(0.65f); //with the animations done so far, the timing is quite particular
		_audioSource.PlayOneShot(smashNest);
		yield return new WaitForSeconds(0.85f);
		_anim.SetTrigger("Break");
		boxCollider.enabled = false;
		this.enabled = false;
		_nest.enabled = true;
	}
}
