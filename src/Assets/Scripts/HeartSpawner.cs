/*
 * Drops healing hearts at this object's position. TrySpawnHeart rolls dropChance, then, if the
 * player is hurt or dropAtFullHealth is set, spawns one heart directly or starts a coroutine that
 * fans out heartCount hearts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeartSpawner : MonoBehaviour
{
	private UnityEngine.Object _heartCollectPrefab;

	public bool dropAtFullHealth;

	public float dropChance = 1f;

	public int heartCount = 1;

	private void Awake()
	{
		_heartCollectPrefab = Resources.Load("Prefabs/HeartCollect");
	}

	public void TrySpawnHeart()
	{
		// In DLC mode with player health at 1.5 or less, the chance roll is bypassed, though the
		// health check below still applies.
		bool lowHealthInDLC = DLCManager.instance && DLCManager.instance.isDLC && Player.instance && Player.instance.health <= 1.5;
		if (!lowHealthInDLC && !(UnityEngine.Random.Range(0f, 1f) <= dropChance))
		{
			return;
		}
		if (dropAtFullHealth || (Player.instance && Player.instance.health < Player.instance.maxHealth))
		{
			if (heartCount <= 1)
			{
				HeartCollect heart = (UnityEngine.Object.Instantiate(_heartCollectPrefab) as GameObject).GetComponent<HeartCollect>();
				heart.transform.position = base.transform.position;
				heart.Spawn();
			}
			else
			{
				StartCoroutine(SpawnHearts());
			}
		}
	}

	private IEnumerator SpawnHearts()
	{
		// The integer Random.Range yields a yaw from 180 to 359 degrees. It is applied to a
		// direction rising 1 up per 2 forward, scaled to length 10.
		Vector3 force = Quaternion.Euler(0f, UnityEngine.Random.Range(180, 360), 0f) * (Vector3.forward * 2f + Vector3.up).normalized * 10f;
		for (int i = 0; i < heartCount; i++)
		{
			HeartCollect heartCollect = (UnityEngine.Object.Instantiate(_heartCollectPrefab) as GameObject).GetComponent<HeartCollect>();
			heartCollect.transform.position = base.transform.position;
			heartCollect.Spawn(force);
			// Each heart's force is turned by 360/heartCount, so 4 hearts leave 90 degrees apart,
			// 0.1 s after one another.
			float angleStep = 360f / (float)heartCount;
			force = Quaternion.Euler(0f, angleStep, 0f) * force;
			yield return new WaitForSeconds(0.1f);
		}
	}
}
