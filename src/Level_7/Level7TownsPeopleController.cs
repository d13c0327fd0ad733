/*
 * Waits for every listed goblink to die, then plays the safe cutscene once. After that cutscene
 * ends, it sets each NPC's speech trigger, bubble and physics for talking. Dead and null goblinks
 * are pruned each frame, and the empty list is only acted on in a later frame. SetNPCPositions
 * walks each NPC to the position with the same index and does nothing once the NPCs are set up.
 */
using UnityEngine;

using System.Collections.Generic;

public class Level7TownsPeopleController : MonoBehaviour {

	public List<EnemyGoblink> goblinks;
	public NPC[] npcs;
	public Transform[] npcPositions;
	public Cutscene safeCutscene;
	bool _safe = false;
	bool _npcsMoved = false;

	void Update () {
		if(!_npcsMoved) {
			if(goblinks.Count > 0) {
				goblinks.Remove(null);
				for(int i = 0; i < goblinks.Count; i++) {
					if(goblinks[i].currentAction == CreatureAction.Dead) {
						// Stepping i back after RemoveAt keeps the next entry, which shifts into
						// slot i, from being skipped.
						goblinks.RemoveAt(i);
						i--;
					}
				}
			} else {
				if(!_safe) {
					_safe = true;
					CutsceneController.instance.StartCutscene(safeCutscene);
				} else {
					if(!CutsceneController.instance.cutsceneIsActive) {
						for(int i = 0; i < npcs.Length; i++) {
							var _n = npcs[i];
							if(_n.stickmanType == StickmanType.Miner) {
								_n.speechTrigger.animationIndex = 0;
							} else {
								_n.speechTrigger.useIdleText = true;
								_n.speechTrigger.showAnimation = false;
							}
							// Each NPC needs at least one greeting sound.
							_n.speechTrigger.soundOnShow = _n.soundsGreet[0];
							_n.speechBubble.bubbleAlignment = HorizontalAlignment.Center;
							_n.rigidbody.useGravity = true;
							_n.SetIsKinematic(true);
							_n.speechTrigger.gameObject.SetActive(true);
						}
						_npcsMoved = true;
					}
				}
			}
		}
	}

	public void SetNPCPositions() {
		if(!_npcsMoved) {
			for(int i = 0; i < npcs.Length; i++) {
				npcs[i].WalkToPoint(npcPositions[i].position);
			}
		}
	}
}
