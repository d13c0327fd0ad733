using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// For level 4, farmer gives you his carrot when the garden is watered
/// </summary>
public class FarmerPuzzleLevel4 : MonoBehaviour {

	/// <summary>
	/// The reference to the Carrot
	/// </summary>
	public CarriedObject carrot;

    /// <summary>
    /// The fake carrot on his front
    /// </summary>
    public GameObject fakecarrot;

	/// <summary>
	/// The reference to the watered garden
	/// </summary>
	public RainableAnimationTrigger garden;

	/// <summary>
	/// The reference to the stew
	/// </summary>
	public Level4Stew stew;

	/// <summary>
	/// The worker
	/// </summary>
	public NPC farmer;

	/// <summary>
	/// The give carrot cutscene
	/// </summary>
	public Cutscene carrotCutscene;

	/// <summary>
	/// Whether the garden has been watered and grown
	/// </summary>
	public bool gardenHasGrown = false;

	/// <summary>
	/// Setup
	/// </summary>
	private void Start () {
		// farmer and carrot are looked up here, so whatever is assigned in the Inspector for them
		// is replaced. The carrot must be an active child at Start, because this lookup skips
		// inactive objects.
		farmer = GetComponent<NPC>();
		carrot = GetComponentInChildren<CarriedObject>();
		carrot.gameObject.SetActive(false);
		Messenger.instance.Subscribe("toggleactive",OnToggleMessage);
	}

	/// <summary>
	/// Keep an eye on the state of the garden's watered state
	/// </summary>
	private void Update () {
		if(!gardenHasGrown)
		{
			// gardenHasGrown latches. Once it is true, polling stops, so the give-carrot cutscene
			// starts only once.
			gardenHasGrown = garden.hasBeenRained;

			if(gardenHasGrown)
			{
				StartCoroutine("BeginPickup");
			}
		}
	}


	/// <summary>
	/// Run the cutscene
	/// </summary>
	private IEnumerator BeginPickup()
	{
		yield return new WaitForSeconds(3f);
		CutsceneController.instance.StartCutscene(carrotCutscene);
	}

	/// <summary>
	/// Unsubscribe from messages
	/// </summary>
	void OnDestroy () {
		if(Messenger.instance)
		{
			Messenger.instance.Unsubscribe("toggleactive",OnToggleMessage);
		}
	}

	/// <summary>
	/// Toggle the carrot showing
	/// </summary>
	private void OnToggleMessage(Message message)
	{
		if(message.message == "carrot")
		{
            // The first "carrot" toggle shows the real carrot and publishes "destroy". The next
            // one hides it, shows the fake carrot and adds Carrot to the stew. The toggles
            // alternate between these two branches.
            if (!carrot.gameObject.activeInHierarchy)
            {
                carrot.gameObject.SetActive(true);
                Messenger.instance.Publish("destroy", new Message(this, "carrot"));
            }
            else
            {
                fakecarrot.gameObject.SetActive(true);
                carrot.gameObject.SetActive(false);
                stew.AddIngredient(StewIngredient.Carrot);
            }
		}
	}

}
