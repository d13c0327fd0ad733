/*
 * Sets the color of the UIWidget on the same GameObject to red, green or blue, with one method per
 * color.
 */
using UnityEngine;

public class UITest : MonoBehaviour {

	public void MakeItRed () {
		GetComponent<UIWidget> ().color = Color.red;
	}

	public void MakeItGreen () {
		GetComponent<UIWidget> ().color = Color.green;
	}

	public void MakeItBlue () {
		GetComponent<UIWidget> ().color = Color.blue;
	}
}
