/*
 * A heart pickup that is flung out by Spawn and becomes collectible after a short delay. On touch
 * it heals the player by one and destroys itself.
 */
using System;
using UnityEngine;

public class HeartCollect : MonoBehaviour
{
	public AudioClip collectSound;

	public AudioClip fullSound;

	private AudioSource _audioSource;

	private bool collectible;

	private float _collectibleCounter;

	public Rigidbody rigidbody;

	private void Awake()
	{
		// Awake runs during Instantiate, so rigidbody is already set when a spawner calls Spawn
		// right away.
		rigidbody = GetComponent<Rigidbody>();
	}

	private void Start()
	{
		_audioSource = Player.instance.GetComponent<AudioSource>();
		collectible = false;
	}

	private void Update()
	{
		if (!collectible)
		{
			// The counter is 0 unless Spawn set it, so an unspawned heart becomes collectible on
			// its first Update; a spawned one waits 0.25 s.
			if (_collectibleCounter > 0f)
			{
				_collectibleCounter -= Time.deltaTime;
			}
			else
			{
				collectible = true;
			}
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		Player player = collider.gameObject.GetComponent<Player>();
		if (collectible && player)
		{
			// At full health only the sound differs; GainHealth is still called and the heart is
			// still consumed.
			if (player.health >= player.maxHealth)
			{
				_audioSource.PlayOneShot(fullSound);
			}
			else
			{
				_audioSource.PlayOneShot(collectSound);
			}
			player.GainHealth(1f);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public void Spawn(Vector3 force)
	{
		rigidbody.AddForce(force, ForceMode.Impulse);
		_collectibleCounter = 0.25f;
	}

	public void Spawn()
	{
		// The angle runs from 180 to 360 degrees, converted to radians. For example, 270 degrees
		// gives (0, 2, -1) * 5 = (0, 10, -5).
		float angle = UnityEngine.Random.Range(180f, 360f) * ((float)Math.PI / 180f);
		Vector3 force = new Vector3(Mathf.Cos(angle), 2f, Mathf.Sin(angle)) * 5f;
		rigidbody.AddForce(force, ForceMode.Impulse);
		_collectibleCounter = 0.25f;
	}
}
