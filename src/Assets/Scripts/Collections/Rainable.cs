/*
 * Base rain reaction that marks the object as rained on and counts each hit.
 */
using UnityEngine;

public class Rainable : MonoBehaviour 
{
	public int rainCount = 0;
	public bool hasBeenRained = false;

	public virtual void OnRain()
	{
		hasBeenRained = true;
		rainCount++;
	}
}
