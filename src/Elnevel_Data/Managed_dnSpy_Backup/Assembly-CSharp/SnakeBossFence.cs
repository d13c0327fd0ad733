/*
 * A breakable fence. BreakSnakeFence disables the collider, plays the optional smoke, and turns
 * each plank into a non-kinematic rigidbody pushed upward. Update then counts the timer and
 * destroys the planks.
 */
using System;
using UnityEngine;

public class SnakeBossFence : MonoBehaviour
{
	private void Start()
	{
		this.collider = base.GetComponent<Collider>();
	}

	private void Update()
	{
		if (this._fenceDestroyed)
		{
			this._timerDestroy += Time.deltaTime;
			// Clearing the flag means the planks are destroyed only once, _timeDuringDestroy
			// seconds after the break.
			if (this._timerDestroy >= this._timeDuringDestroy)
			{
				this._timerDestroy = 0f;
				this._fenceDestroyed = false;
				for (int i = 0; i < this.fences.Length; i++)
				{
					UnityEngine.Object.Destroy(this.fences[i]);
				}
			}
		}
	}

	public void BreakSnakeFence()
	{
		this._fenceDestroyed = true;
		this.collider.enabled = false;
		if (this.particleSmoke)
		{
			this.particleSmoke.GetComponent<ParticleSystem>().Play();
		}
		this.collider.enabled = false;
		for (int i = 0; i < this.fences.Length; i++)
		{
			Rigidbody plank = this.fences[i].GetComponent<Rigidbody>();
			plank.isKinematic = false;
			// ForceMode.Acceleration ignores the plank's mass, so every plank gets the same upward
			// push.
			plank.AddForce(Vector3.up * this._breakForce, ForceMode.Acceleration);
		}
	}

	public GameObject[] fences;

	public GameObject particleSmoke;

	public Collider collider;

	private float _timerDestroy;

	private float _timeDuringDestroy;

	private bool _fenceDestroyed;

	private float _breakForce = 25f;
}
