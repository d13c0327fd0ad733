/*
 * Holds two rock sets, A and B, each destroyed by its own method. Each method plays that set's
 * rock and smoke particles, destroys the rock object and plays an impact clip. Integer
 * Random.Range excludes 2, so only one of the first two clips is used.
 */
using System;
using UnityEngine;

public class SnakeBossTail : MonoBehaviour
{
	private void Start()
	{
		// GetComponentInChildren also finds an AudioSource on a child object, not only on this
		// one.
		this._audioSource = base.GetComponentInChildren<AudioSource>();
	}

	public void DestroyRocksA()
	{
		this.particleARocks1.GetComponent<ParticleSystem>().Play();
		this.particleARocks2.GetComponent<ParticleSystem>().Play();
		this.particleASmoke.GetComponent<ParticleSystem>().Play();
		UnityEngine.Object.Destroy(this.rocksA);
		this._audioSource.PlayOneShot(this.impactRock[UnityEngine.Random.Range(0, 2)]);
	}

	public void DestroyRocksB()
	{
		this.particleBRocks1.GetComponent<ParticleSystem>().Play();
		this.particleBRocks2.GetComponent<ParticleSystem>().Play();
		this.particleBSmoke.GetComponent<ParticleSystem>().Play();
		UnityEngine.Object.Destroy(this.rocksB);
		this._audioSource.PlayOneShot(this.impactRock[UnityEngine.Random.Range(0, 2)]);
	}

	public AudioClip[] impactRock;

	protected AudioSource _audioSource;

	public GameObject rocksA;

	public GameObject rocksB;

	public GameObject particleASmoke;

	public GameObject particleARocks1;

	public GameObject particleARocks2;

	public GameObject particleBSmoke;

	public GameObject particleBRocks1;

	public GameObject particleBRocks2;
}
