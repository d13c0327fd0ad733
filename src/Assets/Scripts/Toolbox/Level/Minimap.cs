/*
 * Shows a pause map built from save data. Show sets the time scale to 0, activates the map and
 * refreshes it through SetRooms; Hide deactivates it and restores the game UI. SetRooms matches
 * each Image's name against the save lists: rooms by visited name, doors by a visited room name
 * followed by "d", pencils and hearts by parsing the name as an enum member, and puzzles by name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Minimap : MonoBehaviour {
	public Image[] rooms, pencils, hearts, puzzles;
	public GameObject[] doors;	//Need this so the doors dont get highlighted on the cellmates
	
	// Use this for initialization
	public void Start () {
		gameObject.SetActive(false);
	}
	
	public void Show() {
		GameScreen.instance.SetTimeScale(0);
		gameObject.SetActive(true);
		SetRooms();
	}
	
	public void Hide() {
		gameObject.SetActive(false);
		GameScreen.instance.ShowGameUI();
	}
	
	public void SetRooms() {
		List<string> visited = SaveGameManager.instance.drawnBelowData.roomsVisited;
		for(int index = 0; index < rooms.Length; index++) {
			// A room appears only once it has been visited; the current room is drawn at full
			// opacity and the others at half.
			rooms[index].gameObject.SetActive(visited.Contains(rooms[index].name));
			rooms[index].color = (rooms[index].name == DLCManager.instance.currentRoom)?
				Color.white : new Color(1, 1, 1, 0.5f);
		}
		
		//Make sure the doors belong
		foreach(GameObject door in doors) {
			bool exists = false;
			foreach(string room in visited) {
				// This is a substring test, so any door whose name contains a visited room's name
				// followed by "d" is shown.
				if(door.name.Contains(room+"d")) {
					exists = true;
					break;
				}
			}
			door.SetActive(exists);
		}
		
		foreach(Image pencil in pencils) {
			// Enum.Parse throws if the Image name is not a DrawingType member.
			DrawingType type = (DrawingType)System.Enum.Parse(typeof(DrawingType), pencil.name);
			// Collected items are dimmed to quarter alpha, and items not yet collected stay white.
			pencil.color = SaveGameManager.instance.drawnBelowData.collectedPencils.Contains(type) ?
				new Color(1, 1, 1, 0.25f) : Color.white;
		}
		
		foreach(Image heart in hearts) {
			LevelID type = (LevelID)System.Enum.Parse(typeof(LevelID), heart.name);
			heart.color = SaveGameManager.instance.drawnBelowData.collectedHeartCrystals.Contains(type) ?
				new Color(1, 1, 1, 0.25f) : Color.white;
		}
		
		foreach(Image puzzle in puzzles) {
			puzzle.color = SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzle.name) ?
				new Color(1, 1, 1, 0.25f) : Color.white;
		}
	}
}
