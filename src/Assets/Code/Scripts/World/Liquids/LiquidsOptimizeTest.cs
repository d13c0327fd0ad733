/*
 * Every 3 seconds, activates the next of the three liquids objects, cycling 1, 2, 3, deactivates
 * the other two, and shows the active one's name in the label.
 */
using UnityEngine;

/// <summary>
/// Test class that cycles through different optimized versions of Liquids.
/// </summary>
public class LiquidsOptimizeTest : MonoBehaviour {
	public GameObject liquids1; 
	public GameObject liquids2; 
	public GameObject liquids3; 
	public GUIText text;
	public float timer = 3f;
	
	/// <summary>
	/// Starts at 2 to match the "Liquids3" label set in Start, so the first switch goes to
	/// Liquids1.
	/// </summary>
	private int state = 2;
	
	void Start () {
		text.text = "Liquids3";
	}
	
	void Update () {
		timer -= Time.deltaTime;
		if (timer <= 0f) {
			timer = 3f;
			switch (state) {
			case 0:
				text.text = "Liquids2";
				state++;
				liquids2.SetActive(true);
				liquids1.SetActive(false);
				liquids3.SetActive(false);
			        break;
			case 1:
				text.text = "Liquids3";
				state++;
				liquids3.SetActive(true);
				liquids1.SetActive(false);
				liquids2.SetActive(false);
			        break;
			case 2:
				text.text = "Liquids1";
				state = 0;
				liquids1.SetActive(true);
				liquids2.SetActive(false);
				liquids3.SetActive(false);
			        break;
			}
		}
	}
}
