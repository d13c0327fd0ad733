using UnityEngine;

public class PlaceholderText : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Requires a TextMesh on this object. Overrides its color with black at startup.
		GetComponent<TextMesh>().color = Color.black;
	}
}
