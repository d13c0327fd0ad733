/*
 * Watches a list of enemies and, once all are gone, flings an object from where the last one was
 * dying toward the player. The check coroutine drops destroyed entries and records the last
 * survivor's position while it is dying. When the list is empty, it launches a half-second arc
 * that moves the object, rolls it a full turn and scales it to one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnAtLastEnemyLocation : MonoBehaviour
{
	public List<Enemy> enemies;

	public Transform spawningObject;

	public AnimationCurve spawnPathCurve;

	private void Start()
	{
		if (enemies.Count > 0)
		{
			StartCoroutine(CheckForLastEnemyDeath());
		}
		else
		{
			Debug.Log("No enemies to track!");
		}
	}

	private IEnumerator CheckForLastEnemyDeath()
	{
		int count = enemies.Count;
		Vector3 startPos = Vector3.zero;
		while (count > 0)
		{
			foreach (Enemy enemy in enemies)
			{
				// At most one null entry is removed per frame, because the break leaves the
				// foreach before the altered list is enumerated again.
				if (enemy == null)
				{
					enemies.Remove(enemy);
					break;
				}
			}
			count = enemies.Count;
			// If the last enemy is destroyed without ever being seen in the Dying state, startPos
			// stays at the origin.
			if (count == 1 && enemies[0].currentAction == CreatureAction.Dying)
			{
				startPos = enemies[0].transform.position;
			}
			yield return new WaitForEndOfFrame();
		}
		if (spawningObject)
		{
			StartCoroutine(SpawnObject(startPos));
		}
	}

	private IEnumerator SpawnObject(Vector3 startPos)
	{
		yield return new WaitForSeconds(0.5f);
		Vector3 playerDelta = Player.instance.transform.position - startPos;
		Vector3 endPosition;
		// The landing point is capped at 6 units away. A player 10 units away gives a point 6
		// units along the direction toward them.
		if (playerDelta.magnitude < 6f)
		{
			endPosition = Player.instance.transform.position;
		}
		else
		{
			endPosition = startPos + playerDelta.normalized * 6f;
		}
		spawningObject.position = startPos;
		spawningObject.gameObject.SetActive(true);
		float moveTime = 0.5f;
		float moveTimer = 0f;
		float targetHeightMax = 1000f;
		float startRoll = 0f;
		float endRoll = 360f;
		Vector3 startScale = spawningObject.localScale;
		Vector3 endScale = Vector3.one;
		// The loop ends once progress is clamped to 1, because the scale then equals one exactly.
		while (spawningObject.localScale != endScale)
		{
			moveTimer += Time.deltaTime;
			if (moveTimer > moveTime)
			{
				moveTimer = moveTime;
			}
			float progress = moveTimer / moveTime;
			float z = Mathf.Lerp(startRoll, endRoll, progress);
			spawningObject.position = Vector3.Lerp(startPos, new Vector3(endPosition.x, spawnPathCurve.Evaluate(progress) * targetHeightMax, endPosition.z), progress);
			spawningObject.rotation = Quaternion.Euler(0f, 0f, z);
			spawningObject.localScale = Vector3.Lerp(startScale, endScale, progress);
			yield return new WaitForEndOfFrame();
		}
	}
}
