/*
 * Calls OnFlipper on the EnemySnake of any Snake-tagged collider that enters.
 */
using UnityEngine;

public class SnakeFlipperTrigger : MonoBehaviour
{
	private EnemySnake _snake;

	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Snake")
		{
			_snake = col.GetComponent<EnemySnake>();
			_snake.OnFlipper();
		}
	}
}
