using UnityEngine;

// Token: 0x020004F2 RID: 1266
public class SnakeBossKillZone : MonoBehaviour
{
	// Token: 0x0600268A RID: 9866 RVA: 0x0013B380 File Offset: 0x00139580
	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			this.inKillZone = true;
		}
	}

	// Token: 0x0600268B RID: 9867 RVA: 0x0013B398 File Offset: 0x00139598
	private void OnTriggerExit(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			this.inKillZone = false;
		}
	}

	// Token: 0x0400271B RID: 10011
	public bool inKillZone;
}
