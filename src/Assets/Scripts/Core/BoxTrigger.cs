/*
 * Destroys every object in deleteRocks when a collider tagged Player enters this trigger.
 */
using UnityEngine;

public class DestroyRocksTrigger : MonoBehaviour {

	public GameObject[] deleteRocks;
	
	void OnTriggerEnter(Collider col)
	{
		if (col.transform.tag == "Player")
		{
			for (int i = 0; i < deleteRocks.Length; i ++)
			{
				Destroy(deleteRocks[i]);
			}
		}
	}
}
