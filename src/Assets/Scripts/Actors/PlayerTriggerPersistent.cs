using UnityEngine;

/**
 * Used to determine how close the player is to an interactive object
 *
 */
public class PlayerTriggerPersistent : PlayerTrigger
{
	/// <summary>
	/// Re-asserts presence each physics step, so a player who respawns inside the bounds counts
	/// without re-entering.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		//	Player is present
		if(other.tag == "Player" && !Player.instance.isDead) {
			playerIsPresent = true;
		}
	}
}
