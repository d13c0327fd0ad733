/*
 * Shows the sharing explanation for the selected pickaxe when a living player enters, then
 * destroys itself. It also destroys itself at start if the save marks sharing as explained.
 */
using UnityEngine;

public class SharingTutorialTrigger : MonoBehaviour
{
	public void Start ()
	{
		if(SaveGameManager.instance.saveData.sharingExplained)
		{
			Destroy(gameObject);
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player") && !Player.instance.isDead)
		{
			GameScreen.instance.ShowShareExplaination(DrawingType.Pickaxe, SaveGameManager.instance.saveData.selectedPickaxe);
			Destroy(gameObject);
		}
	}
}
