using UnityEngine;

public class DebugMessenger : MonoBehaviour 
{
	public string key;
	public string message;
	public bool trigger;

	// Update is called once per frame
	void Update () 
	{
		// Reset first so one set of the flag publishes exactly once.
		if (trigger)
		{
			trigger = false;
			Messenger.instance.Publish(key, new Message(this, message));
		}
	}
}
