using System.Collections;
using UnityEngine;

// Token: 0x020004FA RID: 1274
public class SnakeBossTrigger : MonoBehaviour
{
	// Token: 0x060026AE RID: 9902 RVA: 0x0013C4C5 File Offset: 0x0013A6C5
	private void OnTriggerEnter(Collider col)
	{
		if (!this._queueFinalCharge && col.CompareTag("Player"))
		{
			this._queueFinalCharge = true;
			base.StartCoroutine(this.WaitStartFinalCharge());
		}
	}

	// Token: 0x060026AF RID: 9903 RVA: 0x0013C4F6 File Offset: 0x0013A6F6
	private IEnumerator WaitStartFinalCharge()
	{
		while (this.snakeBoss.isCharge)
		{
			yield return null;
		}
		UnityEngine.Debug.Log("snakeBoss.isFinalCharge = true");
		this.snakeBoss.isFinalCharge = true;
		yield break;
	}

	// Token: 0x04002746 RID: 10054
	public SnakeBoss snakeBoss;

	// Token: 0x04002747 RID: 10055
	private bool _queueFinalCharge;
}
