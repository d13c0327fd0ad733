/*
 * Holds a reference to a SnakeBossTail that other components can read.
 */
using UnityEngine;

public class SnakeTailTrigger : MonoBehaviour
{
	public SnakeBossTail tail;
}
