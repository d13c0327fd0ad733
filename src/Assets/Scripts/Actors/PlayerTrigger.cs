using UnityEngine;

/**
 * Used to determine how close the player is to an interactive object
 *
 */
public class PlayerTrigger : MonoBehaviour
{
	public Collider collider;
	
	//	Flag for whether or not player is present
	private bool _playerIsPresent = false;
	
	public bool playerIsPresent
	{
		get { return _playerIsPresent; }
		set { _playerIsPresent = value; }
	}
	
	//	Determine a collider
	public virtual void Start()
	{
		//	Searches the game-object by default for the collider, can be hooked up manually
		if (!collider) {
			collider = GetComponent<Collider>();
		}
	}
	
	//	Called when a collider enters the bounds
	public virtual void OnTriggerEnter(Collider other)
	{
		//	Player is near
		if(other.CompareTag("Player") && !Player.instance.isDead) {
			playerIsPresent = true;
		}
		
	}
	
	//	Called when a collider exits the bounds
	public virtual void OnTriggerExit(Collider other)
	{
		//	Player left
		if(other.CompareTag("Player") && !Player.instance.isDead) {
			playerIsPresent = false;
		}
	}
	
	//	Check for player death
	public virtual void Update()
	{
		if(playerIsPresent && Player.instance.isDead) {
			playerIsPresent = false;
		}	
	}
}
