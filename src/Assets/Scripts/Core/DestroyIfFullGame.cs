/*
 * Removes this object at Start once the full game is unlocked.
 */
using UnityEngine;

public class DestroyIfFullGame : MonoBehaviour {

	void Start () 
	{
		if (SaveGameManager.instance.purchaseData.fullGameUnlocked)
			Destroy(gameObject);
	}
}
