using UnityEngine;

public class DevTestBarController : MonoBehaviour {

	public GameObject bar1;
	public GameObject bar2;
	public GameObject bar3;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 _accel = Input.acceleration;

		// Each bar's height follows one acceleration axis; negative values flip the bar.
		bar1.transform.localScale = new Vector3(1,_accel.x, 1);
		bar2.transform.localScale = new Vector3(1,_accel.y, 1);
		bar3.transform.localScale = new Vector3(1,_accel.z, 1);
	}
}
