/*
 * Offers a randomly chosen dev stickman drawing once per level. Start picks a name the player has
 * not yet collected, and the player's touch loads that drawing and shows it.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Epic2AssetBundleManager;

public class DevStickmanShareTrigger : MonoBehaviour {
	public LevelID levelID;

	private string _dataName;

	void Start(){
		// A level whose stickman was already collected gets no trigger at all.
		if(SaveGameManager.instance.saveData.collectedDevStickmenLevels.Contains(levelID)){
			Destroy(gameObject);
			return;
		}

		List<string> available = new List<string>(Constants.DevStickmen);
		for(int i = 0; i < SaveGameManager.instance.saveData.collectedSecretStickmen.Count; i++){
			// List.Remove drops only the first match, leaving the names the player has not
			// collected.
			available.Remove(SaveGameManager.instance.saveData.collectedSecretStickmen[i]);
		}
		_dataName = available[Random.Range(0,available.Count)];
	}

	public virtual void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player") && !Player.instance.isDead){
			// The level is recorded in memory here; this method makes no save call.
			SaveGameManager.instance.saveData.collectedDevStickmenLevels.Add(levelID);
			string dataSerialized = AssetBundleManager.Load<TextAsset>("DevStickmenData/" + _dataName).text;
			DrawingData data = JsonConvert.DeserializeObject<DrawingData>(dataSerialized);
			data.name = _dataName;

			GameScreen.instance.ShowRecieveDrawing(data,true);
			Destroy(gameObject);
		}
	}
}
