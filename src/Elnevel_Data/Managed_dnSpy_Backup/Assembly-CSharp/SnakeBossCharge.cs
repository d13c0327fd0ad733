/*
 * A one-shot trigger. On the player's first entry, it sets the snake boss's charge speed and
 * charge point, then starts the hiss charge 0.25 s later.
 */
using System.Collections;
using UnityEngine;

public class SnakeBossCharge : MonoBehaviour
{
	private void OnTriggerEnter(Collider col)
	{
		if (!this._triggered && col.transform.CompareTag("Player"))
		{
			this._triggered = true;
			float distance = Vector3.Distance(base.transform.position, this.snakeBoss.transform.position);
			// Beyond 15 units the speed is distance / 2.5, so 30 units gives 12; at 15 units or
			// closer, the speed is a flat 15.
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

	private IEnumerator Charge()
	{
		yield return new WaitForSeconds(0.25f);
		this.snakeBoss.StartHissCharge();
		yield break;
	}

	public SnakeBoss snakeBoss;

	private bool _triggered;
}
