using UnityEngine;

/// <summary>
/// Any collider with the configured tag removes all listed objects, then this trigger.
/// </summary>
public class DestroyObjectsTrigger : MonoBehaviour 
{
	public string tagToTrigger;
	public GameObject[] objectsToDestroy;

	//////////// EVENTS ////////////

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.tag == tagToTrigger)
		{
			for (int i = 0; i < objectsToDestroy.Length; i ++)
				Destroy(objectsToDestroy[i]);

			// We only want this to happen once.
			Destroy(gameObject);
		}
	}
}
