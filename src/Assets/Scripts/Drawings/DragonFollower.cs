/*
 * Moves this object each frame to the average position of the dragons flagged true in
 * followDragons, matched by index; with none flagged, it stays put.
 */
using UnityEngine;

public class DragonFollower : MonoBehaviour {
	public bool[] followDragons;
	public DragonPuzzleController puzzle;

	// Use this for initialization
	void Start () {
		if(!puzzle){
			puzzle = FindObjectOfType<DragonPuzzleController>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 off =Vector3.zero;
		float total = 0;
		for(int i = 0; i < puzzle.dragons.Count; i++){
			if(followDragons[i]){
				total++;
				off += puzzle.dragons[i].transform.position;
			}
		}
		if(total > 0){
			off /=total;
			transform.position = off;
		}
	}
}
