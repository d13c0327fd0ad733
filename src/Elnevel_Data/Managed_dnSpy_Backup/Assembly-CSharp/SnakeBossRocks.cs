using System;
using UnityEngine;

// Token: 0x020004F5 RID: 1269
public class SnakeBossRocks : MonoBehaviour
{
	// Token: 0x0600269B RID: 9883 RVA: 0x0013BA24 File Offset: 0x00139C24
	public void BreakSnakeRocks()
	{
		this.particleRocks1.GetComponent<ParticleSystem>().Play();
		this.particleRocks2.GetComponent<ParticleSystem>().Play();
		this.particleSmoke.GetComponent<ParticleSystem>().Play();
		base.GetComponent<Collider>().enabled = false;
		for (int i = 0; i < this.rocks.Length; i++)
		{
			UnityEngine.Object.Destroy(this.rocks[i]);
		}
	}

	// Token: 0x0400272B RID: 10027
	public GameObject[] rocks;

	// Token: 0x0400272C RID: 10028
	public GameObject particleSmoke;

	// Token: 0x0400272D RID: 10029
	public GameObject particleRocks1;

	// Token: 0x0400272E RID: 10030
	public GameObject particleRocks2;
}
