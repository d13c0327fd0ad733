/*
 * Calls HitPlayer on the linked enemy when a Player-tagged collider enters.
 */
using UnityEngine;

public class TongueTarget : MonoBehaviour
{
    public Enemy enemy;

	private void OnTriggerEnter(Collider collider)
	{
		if(collider.tag == "Player" && enemy)
		{
			enemy.HitPlayer();
		}
	}
}
