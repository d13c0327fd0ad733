/*
 * Sets the linked snake's isBiteDamage while a Player-tagged collider is inside this trigger.
 */
using UnityEngine;

public class SnakeBiteTrigger : MonoBehaviour
{
	public EnemySnake snake;

	void OnTriggerEnter(Collider col)
	{
		if(col.transform.tag == "Player")
		{
			snake.isBiteDamage = true;
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.transform.tag == "Player")
		{
			snake.isBiteDamage = false;
		}
	}
}
