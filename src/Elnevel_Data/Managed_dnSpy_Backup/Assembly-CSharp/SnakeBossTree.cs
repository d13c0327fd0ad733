using UnityEngine;

// Token: 0x020004F9 RID: 1273
public class SnakeBossTree : MonoBehaviour
{
	// Token: 0x060026AB RID: 9899 RVA: 0x0013C47C File Offset: 0x0013A67C
	private void OnTriggerEnter(Collider col)
	{
		if (col.transform.tag == "SnakeBoss")
		{
		}
	}
}
