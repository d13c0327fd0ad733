/*
 * Breaks a rock pile: plays its two rock particle systems and its smoke, disables its own collider
 * so no further collisions reach it, and destroys each rock object.
 */
using System;
using UnityEngine;

public class SnakeBossRocks : MonoBehaviour
{
	public void BreakSnakeRocks()
	{
		this.particleRocks1.GetComponent<ParticleSystem>().Play();
		this.particleRocks2.GetComponent<ParticleSystem>().Play();
		this.particleSmoke.GetComponent<ParticleSystem>().Play();
		base.GetComponent<Collider>().enabled = false;
		for (int i = 0; i < this.rocks.Length; i++)
		{
			UnityEngine.Object.Destroy(this.rocks[i]);
		}
	}

	public GameObject[] rocks;

	public GameObject particleSmoke;

	public GameObject particleRocks1;

	public GameObject particleRocks2;
}
