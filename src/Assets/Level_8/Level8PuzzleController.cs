/*
 * Runs a level's puzzle sequence through messages. Freeing all captive NPCs kills the piranhas and
 * queues the dragon entrance cutscene, and killing all dragons queues the dragons-defeated
 * cutscene. Each cutscene waits until no other cutscene is active. DragonsDescend,
 * PositionNPCsAtSpawn and AdvanceNPCs are public steps. Start also adds a billboard to the player
 * and forces every stickman drawing to draw.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Level8PuzzleController : MonoBehaviour {

	public Cutscene dragonsEnterCutscene;
	public Cutscene dragonsDefeatedCutscene;
	
	public LockboxCage[] cages;
	public EnemyRedDragon[] dragons;
	
	public int NPCsCaptive = 5;
	public int dragonsAlive = 5;

	public NPC[] NPCs;
	public CarriedObject[] NPCCarriedObjects;
	
	public Transform[] NPCSpawnPoints;
	public Transform[] NPCEnterPoints;
	public Transform[] NPCIdlePoints;
	public bool testPositionNPCsAtSpawn;
	
	private int npcPos;

	// Use this for initialization
	void Start () {
		Messenger.instance.Subscribe("npc", OnNPCMessage);
		Messenger.instance.Subscribe("dragon", OnDragonMessage);
		Billboard _thisIsBad = Player.instance.gameObject.AddComponent<Billboard>();
		Player.instance.GetComponent<Player>().stickman.forceDraw = true;
		_thisIsBad.x = false;
		_thisIsBad.y = true;
		_thisIsBad.forceUpdate = true;
		foreach (var _s in FindObjectsOfType<StickmanDrawing>()) {
			_s.forceDraw = true;
		}
	}

	void OnNPCMessage(Message message) {
		if(message.message == "freed") {
			NPCsCaptive--;
			// Counts down from the inspector value, 5 by default, so the fifth freed message
			// reaches 0.
			if(NPCsCaptive <= 0) {
				Messenger.instance.Publish("piranha", new Message(this, "kill"));
				StartCoroutine(WaitQueueCutscene(dragonsEnterCutscene));
			}
		}
	}

	void OnDragonMessage(Message message) {
		if(message.message == "killed") {
			dragonsAlive--;
			if(dragonsAlive <= 0) {
				StartCoroutine(WaitQueueCutscene(dragonsDefeatedCutscene));
			}
		}
	}

	IEnumerator WaitQueueCutscene(Cutscene cutscene) {
		// Polls once per frame so a cutscene already playing finishes before this one starts.
		while(CutsceneController.instance.cutsceneIsActive) {
			yield return null;
		}
		CutsceneController.instance.StartCutscene(cutscene);
	}

	public void DragonsDescend() {
		foreach(var d in dragons) {
			d.gameObject.SetActive(true);
			d.Descend();
		}
	}

	void Update() {
		if (testPositionNPCsAtSpawn) {
			testPositionNPCsAtSpawn = false;
			PositionNPCsAtSpawn();
		}
	}
	
	public void PositionNPCsAtSpawn() {
		for (int i = 0; i < NPCs.Length && i < NPCSpawnPoints.Length; i++) {
			NPC _npc = NPCs[i];
			CarriedObject _carriedObject = i < NPCCarriedObjects.Length ? NPCCarriedObjects[i] : null;
			Vector3 _newLocation = NPCSpawnPoints[i].transform.position;
			// Keeps the NPC's own height, so only its horizontal position comes from the spawn
			// point.
			_newLocation.y = _npc.transform.position.y;
			_npc.transform.position = _newLocation;
			_npc.transform.rotation = Quaternion.identity;
			
			if (_carriedObject) {
				Vector3 _scale = _carriedObject.transform.lossyScale;
				_carriedObject.transform.parent = _npc.transform;
				_carriedObject.EquipTo(_npc);
				_carriedObject.transform.localRotation = Quaternion.identity;
				
				// now attempt to restore scale
				Vector3 _newScale = _carriedObject.transform.lossyScale;
				Vector3 _localScale = _carriedObject.transform.localScale;
				// Scales each local axis by old over new world scale to undo any change from
				// reparenting and EquipTo: a world scale of 1 that becomes 2 under a local scale
				// of 1 gives a local scale of 0.5.
				if (_newScale != _scale) {
					_carriedObject.transform.localScale = new Vector3(_localScale.x * (_scale.x / _newScale.x), _localScale.y * (_scale.y / _newScale.y), _localScale.z * (_scale.z / _newScale.z));
				}
			}
		}
	}
	
	public void AdvanceNPCs() {
		// The loop is bounded by NPCs and spawn points, so NPCEnterPoints and NPCIdlePoints need
		// at least that many entries.
		for (int i = 0; i < NPCs.Length && i < NPCSpawnPoints.Length; i++) {
			NPC _npc = NPCs[i];
			Vector3 _target;
			switch (npcPos) {
				// Any value other than 1 walks to the enter points: the first call goes to enter
				// points, the second to idle points, and the third call onward back to enter
				// points.
				default:
				case 0:
					_target = NPCEnterPoints[i].transform.position;
					break;
				case 1:
					_target = NPCIdlePoints[i].transform.position;
					break;
			}
			_npc.WalkToPoint(_target);
		}
		npcPos++;
	}

	void OnDestroy() {
		// Unsubscribing is skipped when the messenger no longer exists.
		if (Messenger.instance) {
			Messenger.instance.Unsubscribe ("npc", OnNPCMessage);
			Messenger.instance.Unsubscribe ("dragon", OnDragonMessage);
		}
	}
}
