using UnityEngine;

public class PolyTransTest : MonoBehaviour {

	public GameObject polys;
	public GameObject trans;
	/// <summary>
	/// Starts false, so Start shows trans and hides polys; each click shows exactly one of the two.
	/// </summary>
	private bool poly;
	// Use this for initialization
	void Start () {
	
		Toggle();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonDown(0))
		{
			poly = !poly;
			Toggle();
		}
	
	}
	
	void Toggle()
	{
		if (poly)
		{
			polys.SetActive(true);
			trans.SetActive(false);
		}
		else
		{
			polys.SetActive(false);
			trans.SetActive(true);
		}
	}
}
