using UnityEngine;

/// <summary>
/// Disable self on message.
/// </summary>
public class DisableSelfOnMessage : MonoBehaviour 
{
	// Serailized.
	public string objectName;

	//
	// BUILT-IN
	//

	void Start() 
	{
		if (string.IsNullOrEmpty(objectName))
			objectName = gameObject.name;

		// Listens on the destroy key but only deactivates the object.
		Messenger.instance.Subscribe("destroy", OnDisableMessage);
	}

	//
	// FUNCTIONS
	//

	/// <summary>
	/// Parses info from message.
	/// </summary>
	/// <param name="message">Message.</param>
	public void OnDisableMessage(Message message)
	{
		if (message.message == objectName)
			gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		// The subscription stays while inactive; it is removed only on destroy.
		if (Messenger.instance)
			Messenger.instance.Unsubscribe("destroy", OnDisableMessage);
	}
}
