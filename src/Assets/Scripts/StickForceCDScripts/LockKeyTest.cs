using UnityEngine;

/// <summary>
/// Test button to "unlock" the lockbox.
/// </summary>
public class LockKeyTest : InteractableObject {
	private Billboard _bbcomponent;
	
	public override void Start () {
		base.Start();
		_bbcomponent = GetComponent<Billboard>();
	}
	
	public override void OnInteraction () {
		base.OnInteraction();
		// The billboard is turned off first so it does not turn the key back from flat.
		_bbcomponent.enabled = false;
		transform.rotation = Quaternion.Euler(90,0,0f);
	}
}
