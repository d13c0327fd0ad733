using UnityEngine;
using System.Collections.Generic;

public class DragonPuzzleController : MonoBehaviour {

	public List<Dragon> dragons;
	public Cutscene dragonsCutscene;

	public Transform[] dragonStartLandmarks;
	public Transform[] dragonLandmarks;
	public Transform[] dragonEndLandmarks;

	public Transform blueDragonDropoff;
	public Transform blueDragonMidpoint;

	private int _instructionIndex;

	// Use this for initialization
	void Start () {
		// Dragons register themselves through "start" messages, so the list order comes from
		// arrival order.
		Messenger.instance.Subscribe("dragon", OnDragonMessage);
		Reset();
	}

	/// <summary>
	/// Destroys any registered dragons, empties the list and restarts the sequence from step 0.
	/// </summary>
	public void Reset(){
		if (dragons != null && dragons.Count > 0){
			foreach (var dragon in dragons){
				Destroy(dragon.gameObject);
			}
		}

		dragons = new List<Dragon>();
		_instructionIndex = 0;
	}

	public void OnDragonMessage(Message message){
		if (message.message == "start"){
			// The sender is cast with "as", so a sender that isn't a Dragon adds null.
			var dragon = message.sender as Dragon;
			dragons.Add(dragon);
		}
	}

	//this implementation detail was chosen at the last minute in order to prepare the dragons for the cutscene as quickly as possible
	public void Advance(){
		// Each call runs one step and then moves to the next. Steps 2 and 11–15 need at least six
		// dragons, and dragons[5] is the one that carries the player. Calls past step 15 do
		// nothing, but the index still grows.
		switch(_instructionIndex){
			case 0: //shoot flame at player, they go invisible/transparent, then disappear
				// Only the first five dragons are affected. The sixth is kept for the player
				// steps.
				for (int i = 0; i < 5; i++){
					dragons[i].animator.SetTrigger("Corrupt");
				}
				break;
			case 1: //move to starting positions
				for (int i = 0; i < 5; i++){
					dragons[i].SetFlyPoint(dragonStartLandmarks[i].position, false);
				}
				break;
			case 2: //move to landmarks for cutscene
				// dragonLandmarks needs six entries.
				for (int i = 0; i < 6; i++){
					dragons[i].SetFlyPoint(dragonLandmarks[i].position, false);
				}

			break;
			case 3: //attack cutscene actor (dragon kidnaps stickman5)
				MainCamera.instance.UpdateCinematic(dragons[4].transform, Vector3.zero, (float)0.7);
				dragons[4].TargetStickmanToCarry(CutsceneController.instance.cutsceneActors[2]);
				CutsceneController.instance.cutsceneActors[2].SetStickman(StickmanVariant.Scared);
			break;
			case 4: //move dragons at sky positions
				// Each dragon hovers 15 up and 10 left of the actor it takes in steps 6–9: dragon
				// 3 with actor 3, 0 with 4, 2 with 5, and 1 with 6.
				dragons[3].SetFlyPoint(CutsceneController.instance.cutsceneActors[3].transform.position + new Vector3(-10, 15, 0), false);
				dragons[0].SetFlyPoint(CutsceneController.instance.cutsceneActors[4].transform.position + new Vector3(-10, 15, 0), false);
				dragons[2].SetFlyPoint(CutsceneController.instance.cutsceneActors[5].transform.position + new Vector3(-10, 15, 0), false);
				dragons[1].SetFlyPoint(CutsceneController.instance.cutsceneActors[6].transform.position + new Vector3(-10, 15, 0), false);
			break;
			// Only dragons 3 and 1 are snapped into place.
			case 5: //forcibly set positions (hard reset) so that the end sequence looks right, if the players skip the cutscene
				dragons[3].transform.position = CutsceneController.instance.cutsceneActors[3].transform.position + new Vector3(-10, 15, 0);
				dragons[1].transform.position = CutsceneController.instance.cutsceneActors[6].transform.position + new Vector3(-10, 15, 0);
				break;
			case 6: //attack cutscene actor (dragon kidnaps stickman8)
				dragons[3].TargetStickmanToCarry(CutsceneController.instance.cutsceneActors[3]);
				CutsceneController.instance.cutsceneActors[3].SetStickman(StickmanVariant.Scared);
			break;
			case 7: //attack cutscene character (dragon kidnaps stickman6)
				dragons[0].TargetStickmanToCarry(CutsceneController.instance.cutsceneActors[4]);
				CutsceneController.instance.cutsceneActors[4].SetStickman(StickmanVariant.Scared);
			break;
			case 8: //attack cutscene character (dragon kidnaps stickman7)
				dragons[2].TargetStickmanToCarry(CutsceneController.instance.cutsceneActors[5]);
				CutsceneController.instance.cutsceneActors[5].SetStickman(StickmanVariant.Scared);
			break;
			case 9: //attack cutscene character (dragon kidnaps stickman4)
				dragons[1].TargetStickmanToCarry(CutsceneController.instance.cutsceneActors[6]);
				CutsceneController.instance.cutsceneActors[6].SetStickman(StickmanVariant.Scared);
			break;
			case 10: //place all dragons to off-screen and set a fly-point
				// dragonEndLandmarks needs five entries. Each dragon then flies 500 units along -x
				// from its landmark.
				for (int i= 0; i < 5; i++){
					dragons[i].transform.position = dragonEndLandmarks[i].position;
					dragons[i].SetFlyPoint(dragons[i].transform.position + new Vector3(-500, 0, 0), false);
				}
			break;
			case 11: //move camera to keep the blue dragon
				MainCamera.instance.UpdateCinematic(dragons[5].transform, new Vector3(0, -3, 0), (float)0.7);
			break;
			case 12: //dragon picks up player, threatens them
				dragons[5].TargetStickmanToCarry(Player.instance, true);
				break;
			case 13: //fly to midpoint
				dragons[5].SetFlyPoint(blueDragonMidpoint.position, true);
				break;
			case 14: //fly to drop off point
				dragons[5].SetFlyPoint(blueDragonDropoff.position, true);
				break;
			case 15: //drop player
				dragons[5].DetachStickman();
				break;
		}
		_instructionIndex++;
	}

	void OnDestroy(){
		if (Messenger.instance){
			Messenger.instance.Unsubscribe("dragon", OnDragonMessage);
		}
	}
}
