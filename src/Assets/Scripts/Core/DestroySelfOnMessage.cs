using UnityEngine;

/// <summary>
/// Destroy self on message.
/// </summary>
public class DestroySelfOnMessage : MonoBehaviour 
{
	// Serailized.
	public string objectName;

	//
	// BUILT-IN
	//

	void Start() 
	{
		// A blank field falls back to the GameObject name, so messages naming the object match.
		if (string.IsNullOrEmpty(objectName))
			objectName = gameObject.name;

		Messenger.instance.Subscribe("destroy", OnDestroyMessage);
	}

	//
	// FUNCTIONS
	//

	/// <summary>
	/// Parses info from message.
	/// </summary>
	/// <param name="message">Message.</param>
	public void OnDestroyMessage(Message message)
	{
		if (message.message == objectName)
			Destroy(gameObject);
	}

	void OnDestroy()
	{
		// Messenger may already be gone during teardown.
		if (Messenger.instance)
			Messenger.instance.Unsubscribe("destroy", OnDestroyMessage);
	}
}
