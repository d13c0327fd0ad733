/*
 * On the player's first entry, waits frame by frame until the snake boss stops charging, then sets
 * its isFinalCharge flag. _queueFinalCharge stops later entries from starting more waits.
 */
using System.Collections;
using UnityEngine;

public class SnakeBossTrigger : MonoBehaviour
{
	private void OnTriggerEnter(Collider col)
	{
		if (!this._queueFinalCharge && col.CompareTag("Player"))
		{
			this._queueFinalCharge = true;
			base.StartCoroutine(this.WaitStartFinalCharge());
		}
	}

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

	public SnakeBoss snakeBoss;

	private bool _queueFinalCharge;
}
