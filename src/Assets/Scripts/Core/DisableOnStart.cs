/*
 * Deactivates its own GameObject at Start, so it begins hidden at runtime.
 */
using UnityEngine;

public class DisableOnStart : MonoBehaviour 
{
	void Start () 
	{
		gameObject.SetActive(false);
	}
}
