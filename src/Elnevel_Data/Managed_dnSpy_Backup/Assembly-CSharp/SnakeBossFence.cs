using System;
using UnityEngine;

// Token: 0x020004F1 RID: 1265
public class SnakeBossFence : MonoBehaviour
{
	// Token: 0x06002685 RID: 9861 RVA: 0x0013B25D File Offset: 0x0013945D
	private void Start()
	{
		this.collider = base.GetComponent<Collider>();
	}

	// Token: 0x06002686 RID: 9862 RVA: 0x0013B26C File Offset: 0x0013946C
	private void Update()
	{
		if (this._fenceDestroyed)
		{
			this._timerDestroy += Time.deltaTime;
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

	// Token: 0x06002687 RID: 9863 RVA: 0x0013B2E0 File Offset: 0x001394E0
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
			plank.AddForce(Vector3.up * this._breakForce, ForceMode.Acceleration);
		}
	}

	// Token: 0x04002713 RID: 9971
	public GameObject[] fences;

	// Token: 0x04002714 RID: 9972
	public GameObject particleSmoke;

	// Token: 0x04002715 RID: 9973
	public Collider collider;

	// Token: 0x04002716 RID: 9974
	private float _timerDestroy;

	// Token: 0x04002717 RID: 9975
	private float _timeDuringDestroy;

	// Token: 0x04002718 RID: 9976
	private bool _fenceDestroyed;

	// Token: 0x04002719 RID: 9977
	private float _breakForce = 25f;
}
