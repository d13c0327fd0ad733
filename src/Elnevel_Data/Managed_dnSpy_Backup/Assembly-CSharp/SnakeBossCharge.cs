using System.Collections;
using UnityEngine;

// Token: 0x020004EC RID: 1260
public class SnakeBossCharge : MonoBehaviour
{
	// Token: 0x06002668 RID: 9832 RVA: 0x0013A9CC File Offset: 0x00138BCC
	private void OnTriggerEnter(Collider col)
	{
		if (!this._triggered && col.transform.CompareTag("Player"))
		{
			this._triggered = true;
			float distance = Vector3.Distance(base.transform.position, this.snakeBoss.transform.position);
			if (distance > 15f)
			{
				snakeBoss.speedCharge = distance / 2.5f;
			}
			else
			{
				snakeBoss.speedCharge = 15f;
			}
			this.snakeBoss.chargePoint = new Vector3(base.transform.position.x - 45f, this.snakeBoss.target.position.y, this.snakeBoss.target.position.z);
			base.StartCoroutine(this.Charge());
		}
	}

	// Token: 0x06002669 RID: 9833 RVA: 0x0013AADA File Offset: 0x00138CDA
	private IEnumerator Charge()
	{
		yield return new WaitForSeconds(0.25f);
		this.snakeBoss.StartHissCharge();
		yield break;
	}

	// Token: 0x04002708 RID: 9992
	public SnakeBoss snakeBoss;

	// Token: 0x04002709 RID: 9993
	private bool _triggered;
}
