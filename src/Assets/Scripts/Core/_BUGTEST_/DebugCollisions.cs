/*
 * Logs each collision this object starts, with the other collider's name and position.
 */
using UnityEngine;

public class DebugCollisions : MonoBehaviour {

	void OnCollisionEnter(Collision collision)
	{
		Debug.Log(name + " collided with " + collision.collider.name + " at " + collision.transform.position + ".");
	}
}
