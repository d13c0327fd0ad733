/*
 * Freezes a waterfall over about two seconds once its IceableBounds is iced, or once iceTrigger is
 * ticked as a one-shot. It fires the spring's Freeze animation, cross-fades the water line into
 * the ice line, turns the volume down, and stops particle emitters one at a time. At the end it
 * removes the water visuals and sound, shows the pond, asks Liquids to refresh its bounds and
 * activates the cutscene trigger. The _frozen flag then stops all further work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IceableWaterfall : MonoBehaviour
{
	public bool iceTrigger;

	public LineRenderer waterFallRenderer;

	public LineRenderer iceFallRenderer;

	public List<ParticleSystem> _waterParticles;

	public IceableBounds iceable;

	public GameObject pond;

	public Animator spring;

	public GameObject cutsceneTrigger;

	public GameObject disableCollider;

	public AudioSource waterSound;

	private bool _frozen;

	private float _iceCounter;

	private int _particlesDisabled;

	private bool _startedFreeze;

	private void Start()
	{
		_waterParticles = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>());
	}

	private void Update()
	{
		if (iceTrigger)
		{
			iceTrigger = false;
			iceable.iced = true;
		}
		if (!iceable.iced || _frozen)
		{
			return;
		}
		if (!_startedFreeze)
		{
			spring.SetTrigger("Freeze");
			_startedFreeze = true;
			if (disableCollider)
			{
				disableCollider.SetActive(value: false);
			}
		}
		_iceCounter += Time.deltaTime;
		waterSound.volume -= Time.deltaTime;
		// Water fades over the first second and ice fills in over the second. At 1.5 s the water
		// line's alphas are 0 at the start and 0.5 at the end, and the ice line's are 1 and 0.5.
		float waterFade = Mathf.Clamp(_iceCounter, 0f, 1f);
		float iceFade = Mathf.Clamp(_iceCounter - 1f, 0f, 1f);
		waterFallRenderer.SetColors(new Color(1f, 1f, 1f, 1f - waterFade), new Color(1f, 1f, 1f, 1f - iceFade));
		iceFallRenderer.SetColors(new Color(1f, 1f, 1f, waterFade), new Color(1f, 1f, 1f, iceFade));
		// Emitter n stops once the counter passes 0.25*(n+1), one emitter per frame at most, so
		// four emitters stop at 0.25, 0.5, 0.75 and 1 s.
		if (_particlesDisabled < _waterParticles.Count && _iceCounter > 0.25f * (float)(1 + _particlesDisabled))
		{
			ParticleSystem.EmissionModule emission = _waterParticles[_particlesDisabled].emission;
			emission.enabled = false;
			_particlesDisabled++;
		}
		if (_iceCounter <= 2f)
		{
			return;
		}
		waterSound.gameObject.SetActive(value: false);
		waterFallRenderer.enabled = false;
		// Solid white replaces the last faded colors, so the ice line ends fully opaque.
		iceFallRenderer.SetColors(Color.white, Color.white);
		_frozen = true;
		foreach (ParticleSystem waterParticle in _waterParticles)
		{
			UnityEngine.Object.Destroy(waterParticle.gameObject);
		}
		_waterParticles.Clear();
		pond.SetActive(value: true);
		Liquids.instance.RequestBoundsUpdate(0f, false);
		cutsceneTrigger.SetActive(value: true);
	}
}
