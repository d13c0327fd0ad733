using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x020006EB RID: 1771
public class BubbleManager : MonoBehaviour
{
	// Token: 0x06002D1B RID: 11547 RVA: 0x0014CD38 File Offset: 0x0014AF38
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

	// Token: 0x06002D1C RID: 11548 RVA: 0x0014CDFC File Offset: 0x0014AFFC
	public IEnumerator SpawnBubbles()
	{
		while (this._listPositions.Count > 0)
		{
			yield return new WaitForSeconds(1f / this.spawnFactor * this._pointScarcityMultiplier);
			SwampBubble michaelBuble = null;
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

	// Token: 0x040030B5 RID: 12469
	public float spawnFactor = 1f;

	// Token: 0x040030B6 RID: 12470
	public bool getPositionsFromTransforms;

	// Token: 0x040030B7 RID: 12471
	public Vector3[] positions;

	// Token: 0x040030B8 RID: 12472
	public SwampBubble bubblePrefab;

	// Token: 0x040030B9 RID: 12473
	private List<Vector3> _listPositions;

	// Token: 0x040030BA RID: 12474
	private List<SwampBubble> _michaelBubles = new List<SwampBubble>();

	// Token: 0x040030BB RID: 12475
	private float _availablePointTotal;

	// Token: 0x040030BC RID: 12476
	private float _pointScarcityMultiplier = 1f;
}
