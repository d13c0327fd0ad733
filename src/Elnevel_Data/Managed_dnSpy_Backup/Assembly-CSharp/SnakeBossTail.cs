using System;
using UnityEngine;

// Token: 0x020004F7 RID: 1271
public class SnakeBossTail : MonoBehaviour
{
	// Token: 0x060026A3 RID: 9891 RVA: 0x0013BEEF File Offset: 0x0013A0EF
	private void Start()
	{
		this._audioSource = base.GetComponentInChildren<AudioSource>();
	}

	// Token: 0x060026A4 RID: 9892 RVA: 0x0013BF00 File Offset: 0x0013A100
	public void DestroyRocksA()
	{
		this.particleARocks1.GetComponent<ParticleSystem>().Play();
		this.particleARocks2.GetComponent<ParticleSystem>().Play();
		this.particleASmoke.GetComponent<ParticleSystem>().Play();
		UnityEngine.Object.Destroy(this.rocksA);
		this._audioSource.PlayOneShot(this.impactRock[UnityEngine.Random.Range(0, 2)]);
	}

	// Token: 0x060026A5 RID: 9893 RVA: 0x0013BF6C File Offset: 0x0013A16C
	public void DestroyRocksB()
	{
		this.particleBRocks1.GetComponent<ParticleSystem>().Play();
		this.particleBRocks2.GetComponent<ParticleSystem>().Play();
		this.particleBSmoke.GetComponent<ParticleSystem>().Play();
		UnityEngine.Object.Destroy(this.rocksB);
		this._audioSource.PlayOneShot(this.impactRock[UnityEngine.Random.Range(0, 2)]);
	}

	// Token: 0x0400273C RID: 10044
	public AudioClip[] impactRock;

	// Token: 0x0400273D RID: 10045
	protected AudioSource _audioSource;

	// Token: 0x0400273E RID: 10046
	public GameObject rocksA;

	// Token: 0x0400273F RID: 10047
	public GameObject rocksB;

	// Token: 0x04002740 RID: 10048
	public GameObject particleASmoke;

	// Token: 0x04002741 RID: 10049
	public GameObject particleARocks1;

	// Token: 0x04002742 RID: 10050
	public GameObject particleARocks2;

	// Token: 0x04002743 RID: 10051
	public GameObject particleBSmoke;

	// Token: 0x04002744 RID: 10052
	public GameObject particleBRocks1;

	// Token: 0x04002745 RID: 10053
	public GameObject particleBRocks2;
}
