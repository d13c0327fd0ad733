using UnityEngine;
using System.Collections;


/// <summary>
/// For level 4, stew chef gives you a secret stickman, when all the butterblossoms have grown
/// </summary>
public class Level4EasterEgger : MonoBehaviour {

	
	/// <summary>
	/// The special stickman!
	/// </summary>
	public TextAsset easterEgg;
	
	/// <summary>
	/// The number of bushlings spawned
	/// </summary>
	public int bushlingCount;
	
	/// <summary>
	/// The number of bushlings that were watered into trees/bushes
	/// </summary>
	public int bushlingsGrown = 0;

	
	/// <summary>
	/// Subscribe to bushling growing messages. Also get the number of bushlings in this level.
	/// </summary>
	private void Start() 
	{
		// Only Bushlings present at Start are counted. Any spawned later are not.
		bushlingCount = FindObjectsOfType<Bushling>().Length;
		Messenger.instance.Subscribe("bushling", OnBushlingMessage);
	}
	
	/// <summary>
	/// A bushling grew. If all are grown then give the easter egg
	/// </summary>
	private void OnBushlingMessage(Message message)
	{
		if(message.message == "grow")
		{
			bushlingsGrown++;
		}
		
		// This runs on every "bushling" message, not just "grow". With bushlingCount 0, the first
		// message of any kind starts the reward.
		if(bushlingsGrown >= bushlingCount)
		{
			// Every message that meets the count starts another coroutine until this object is
			// destroyed. For example, two messages within 3 s start two rewards.
			StartCoroutine(RewardBushman());
		}
	}
	
	/// <summary>
	/// Give the secret stickman through the game screen.
	/// </summary>
	private IEnumerator RewardBushman()
	{
		yield return new WaitForSeconds(3f);
		GameScreen.instance.GiveSecretStickman(easterEgg);
		// Destroying this object ends the subscription through OnDestroy, so no further rewards
		// start.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Unsubscribe
	/// </summary>
	public void OnDestroy() {
		if(Messenger.instance)
		{
			Messenger.instance.Unsubscribe("bushling", OnBushlingMessage);
		}
	}
}
