/*
 * Rolls this object around Z each frame from the device's sideways tilt.
 */
using UnityEngine;

public class DevTestCam : MonoBehaviour
{
	void Update()
	{
		transform.rotation = Quaternion.Euler(0, 0, Mathf.Sqrt(-Input.acceleration.x * 90.0f));
	}
}
