/*
 * Fire starts one burn, ignored while one is running: flames and sound first, then the damage
 * trigger after one second for flameTime minus one seconds, then everything stops and smoke plays.
 */
using UnityEngine;
using System.Collections;

public class FlameJet : MonoBehaviour
{
	public float flameTime = 4.0f;
	public DamageCreatureTrigger damageCollider;
	public ParticleSystem fire, smoke;
	private bool _flaming;
	private AudioSource _audioSource;

	void Awake()
	{
		this._audioSource = GetComponent<AudioSource>();
	}

	public void Fire()
	{
		if (!this._flaming)
			StartCoroutine(this.FlameOn());
	}

	public IEnumerator FlameOn()
	{
		this._flaming = true;
		this.fire.Play();
		this._audioSource.Play();

		yield return new WaitForSeconds(1.0f);

		this.damageCollider.gameObject.SetActive(true);

		yield return new WaitForSeconds(this.flameTime - 1.0f);

		this.damageCollider.gameObject.SetActive(false);
		this.fire.Stop();
		this._audioSource.Stop();
		this.smoke.Play();
		this._flaming = false;
	}
}
