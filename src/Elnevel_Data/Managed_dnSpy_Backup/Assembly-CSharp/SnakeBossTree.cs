/*
 * Checks whether a collider entering the trigger is tagged SnakeBoss.
 */
using UnityEngine;

public class SnakeBossTree : MonoBehaviour
{
	private void OnTriggerEnter(Collider col)
	{
		if (col.transform.tag == "SnakeBoss")
		{
		}
	}
}
