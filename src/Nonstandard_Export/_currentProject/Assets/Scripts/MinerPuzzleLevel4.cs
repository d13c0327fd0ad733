/*
 * Runs a miner puzzle as stages checked every frame. Once the watched dead tree has been rained on
 * and glows past 5.5, it waits two seconds and starts the walk-to-coal cutscene.
 * WalkToCoalFinished then sets the miner chopping the coal rock, and the rock's death starts the
 * walk-to-cauldron cutscene once. Separately, "coal" toggleactive messages alternate the coal pile
 * between shown and hidden, and each hide adds coal to the stew.
 */
using UnityEngine;

public class MinerPuzzleLevel4 : MonoBehaviour {

	public bool treeHasBeenGrown;
	public Cutscene walkToCoalCutscene;
	public Cutscene walkToCauldronCutscene;

	public DeadTree tree;
	public CarriedObject coalPile;
	public Level4Stew stew;
	public InteractableMiner coalRock;

	private NPC _miner;
	private bool _coalRockDestroyed;
	private bool _readyToChop;

	void Start() {
		_miner = GetComponent<NPC>();
		Messenger.instance.Subscribe("toggleactive", OnToggleMessage);

		coalPile.gameObject.SetActive(false);
	}

	void Update() {
		// unlock rock to chop if player waters dead tree
		if (!treeHasBeenGrown) {
			// Both conditions must hold in the same frame; once this turns true, the tree is never
			// checked again.
			treeHasBeenGrown = tree.hasBeenRained && tree.glowAmount > 5.5f;
			if (treeHasBeenGrown) {
				StartCoroutine(BeginWalkToCoal());
			}
		}
		// unlock coal pile/cauldron cutscene if rock destroyed
		else if (!_coalRockDestroyed) {
			if (coalRock.dead) {
				_coalRockDestroyed = true;
				CutsceneController.instance.StartCutscene(walkToCauldronCutscene);
			}
			else if (_readyToChop && _miner.currentAction != StickmanAction.Chopping) {
				// After the walk cutscene, the chop order is given again whenever the miner's
				// action is no longer chopping, so the rock keeps being worked until it dies.
				_miner.SetInteractTarget(coalRock);
				_miner.SetAction(StickmanAction.Chopping);
			}
		}
	}

	private System.Collections.IEnumerator BeginWalkToCoal() {
		yield return new WaitForSeconds(2f);
		CutsceneController.instance.StartCutscene(walkToCoalCutscene);
	}
	public void WalkToCoalFinished() {
		_readyToChop = true;
		_miner.SetInteractTarget(coalRock);
		_miner.SetAction(StickmanAction.Chopping);
		_miner.speechTrigger.ignore = true;
		Animator anim = coalRock.GetComponentInChildren<Animator>();
		if (anim) {
			anim.SetTrigger("Hit");
		}
	}

	private void OnToggleMessage(Message message) {
		if (message.message == "coal") {
			// The first message shows the pile and tells listeners to destroy their coal; the next
			// hides it and counts it as a stew ingredient, and so on alternately.
			if (!coalPile.gameObject.activeInHierarchy) {
				coalPile.gameObject.SetActive(true);
				Messenger.instance.Publish("destroy", new Message(this, "coal")); // for NPC gameplay
			}
			else {
				coalPile.gameObject.SetActive(false);
				stew.AddIngredient(StewIngredient.Coal);
			}
		}
	}

	private void OnDestroy() {
		if (Messenger.instance) {
			Messenger.instance.Unsubscribe("toggleactive", OnToggleMessage);
		}
	}
}
