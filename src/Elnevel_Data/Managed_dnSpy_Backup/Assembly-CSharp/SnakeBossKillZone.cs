/*
 * Keeps inKillZone true while a Player-tagged collider is inside this trigger, so other components
 * can read it.
 */
using UnityEngine;

public class SnakeBossKillZone : MonoBehaviour
{
	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			this.inKillZone = true;
		}
	}

	private void OnTriggerExit(Collider col)
	{
		if (col.CompareTag("Player"))
		{
			this.inKillZone = false;
		}
	}

	public bool inKillZone;
}
