/*
 * Keeps an enemy hidden until Spawn is called. Spawn activates the enemy and starts its spawn with
 * the same duration used to shrink the ink to zero. Afterwards it asks the liquids to refresh
 * their bounds and unparents the enemy.
 */
using System.Collections;
using UnityEngine;

public class SpawnFromInk : MonoBehaviour
{
	public Enemy enemy;

	public Transform ink;

	public float time = 2f;

	public bool disableEnemy = true;

	public void Start()
	{
		if (disableEnemy)
		{
			enemy.gameObject.SetActive(false);
		}
	}

	public void Spawn()
	{
		enemy.gameObject.SetActive(true);
		enemy.Spawn(time);
		StartCoroutine(ShrinkInk());
	}

	private IEnumerator ShrinkInk()
	{
		float timer = 0f;
		Vector3 startScale = ink.localScale;
		while (timer < time)
		{
			ink.localScale = Vector3.Lerp(startScale, Vector3.zero, timer / time);
			timer += Time.deltaTime;
			yield return null;
		}
		Liquids.instance.RequestBoundsUpdate(0.1f, false);
		enemy.transform.parent = null;
	}
}
