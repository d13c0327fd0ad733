using UnityEngine;

public class FreezeRotation : MonoBehaviour {

	private Quaternion rotation;
	// Use this for initialization
	void Start () {
		rotation = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		// Restores the rotation captured in Start every frame, overriding parent rotation.
		transform.rotation=rotation;
	}
}
