/*
 * Destroys its own GameObject in Awake, so it never lasts into play.
 */
using UnityEngine;

public class DestroyOnStoreBuild : MonoBehaviour {

	void Awake () 
	{
		Destroy(gameObject);
	}
}
