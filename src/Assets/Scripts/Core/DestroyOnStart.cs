using UnityEngine;

public class DestroyOnStart : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Removed as soon as Start runs, before its first Update.
		Destroy(gameObject);
	}
}
