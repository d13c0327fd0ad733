/*
 * Hides its renderer at start and drops the object to y = 0, keeping its x and z.
 */
using UnityEngine;

public class Terrain : MonoBehaviour {

	// Use this for initialization
	void Start () {

		GetComponent<Renderer> ().enabled = false;

		transform.position = transform.position - new Vector3(0f, transform.position.y, 0f);
	
	}

}
