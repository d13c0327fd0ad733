using UnityEngine;

/**
 * Used to send player messages when triggered
 */
public class PlayerMessengerTrigger : MonoBehaviour
{
	public string key;
	public string message;
	/// <summary>
	/// Deactivates the whole GameObject, so every component on it stops, not just the trigger.
	/// </summary>
	public bool singleFire = true;	//	Disable the trigger after it fires by default
	
	//	On Trigger Enter
	void OnTriggerEnter(Collider other)
	{
		//	Valid Key and Message
		if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(message))
		{
			//	Tag is player
			if (other.tag == "Player")
			{
				//	Publish Message
				Messenger.instance.Publish(key, new Message(this, message));

				//	Disable after use
				if (singleFire) {
					gameObject.SetActive (false);
				}
			}
		}
	}
}
