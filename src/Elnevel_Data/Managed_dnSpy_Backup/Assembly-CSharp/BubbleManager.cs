/*
 * Spawns pooled swamp bubbles at random points. The points come either from child transforms,
 * which are then destroyed, or from the positions array. Each spawn checks through Liquids that
 * the chosen point is still water and drops points that are not. The interval grows as points drop
 * out, and the object deactivates once none remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleManager : MonoBehaviour
{
	private void Start()
	{
		if (this.getPositionsFromTransforms)
		{
			this._listPositions = new List<Vector3>();
			foreach (object obj in base.transform)
			{
				Transform transform = (Transform)obj;
				this._listPositions.Add(transform.position);
				UnityEngine.Object.Destroy(transform.gameObject);
			}
			this.positions = this._listPositions.ToArray();
			this._availablePointTotal = (float)this.positions.Length;
		}
		else
		{
			this._listPositions = new List<Vector3>(this.positions);
			this._availablePointTotal = (float)this.positions.Length;
		}
		base.StartCoroutine(this.SpawnBubbles());
	}

	public IEnumerator SpawnBubbles()
	{
		while (this._listPositions.Count > 0)
		{
			// The interval is 1 / spawnFactor times the scarcity multiplier. For example, if 5 of
			// 10 starting points remain, the multiplier is 2, giving a 2 s interval at spawnFactor
			// 1.
			yield return new WaitForSeconds(1f / this.spawnFactor * this._pointScarcityMultiplier);
			SwampBubble michaelBuble = null;
			// Reuses the first inactive bubble in the pool and instantiates a new one only when
			// all of them are active.
			for (int i = 0; i < this._michaelBubles.Count; i++)
			{
				if (!this._michaelBubles[i].gameObject.activeInHierarchy)
				{
					michaelBuble = this._michaelBubles[i];
					break;
				}
			}
			if (!michaelBuble)
			{
				michaelBuble = UnityEngine.Object.Instantiate<SwampBubble>(this.bubblePrefab);
				this._michaelBubles.Add(michaelBuble);
			}
			int randomIndex = UnityEngine.Random.Range(0, this._listPositions.Count);
			// Points that are no longer over water are removed permanently, and another random
			// point is drawn.
			while (this._listPositions.Count > 0 && !Liquids.instance.IsWater(this._listPositions[randomIndex], 0.3f))
			{
				this._listPositions.RemoveAt(randomIndex);
				randomIndex = UnityEngine.Random.Range(0, this._listPositions.Count);
				if (this._listPositions.Count <= 0)
				{
					base.gameObject.SetActive(false);
					break;
				}
				this._pointScarcityMultiplier = this._availablePointTotal / (float)this._listPositions.Count;
			}
			if (this._listPositions.Count > 0)
			{
				michaelBuble.transform.position = this._listPositions[randomIndex];
				michaelBuble.gameObject.SetActive(true);
			}
		}
		base.gameObject.SetActive(false);
		yield break;
	}

	public float spawnFactor = 1f;

	public bool getPositionsFromTransforms;

	public Vector3[] positions;

	public SwampBubble bubblePrefab;

	private List<Vector3> _listPositions;

	private List<SwampBubble> _michaelBubles = new List<SwampBubble>();

	private float _availablePointTotal;

	private float _pointScarcityMultiplier = 1f;
}
