using UnityEngine;

/// <summary>
/// Sets Y to half the height, keeping the bottom of a unit-height bar at zero.
/// </summary>
public class DevTestBar : MonoBehaviour {

	void Update () 
	{
		// Ensure bar is touching ground.
		transform.position = new Vector3(transform.position.x, transform.localScale.y / 2.0f, transform.position.z);
	}
}
