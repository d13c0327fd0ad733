/*
 * Destroys any object with a matching tag that enters this trigger; with oneShot set, the trigger
 * also removes itself after its first match.
 */
using UnityEngine;

public class DestroyObjectWithTag : MonoBehaviour 
{
	public bool oneShot;
	public string tagToDestroy;

	//////////// EVENTS ////////////

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == tagToDestroy)
		{
			Destroy(other.gameObject);

			if (oneShot)
				Destroy(gameObject);
		}
	}
}
