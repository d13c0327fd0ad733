using UnityEngine;

// The root of Drawn Below's core objects (DungeonCore): kept across the room loads, so the core loaded first carries on
// and a later copy of it is dropped. DLCManager destroys it when the game leaves the DLC.
public class CoreLoader : MonoBehaviour {
	void Awake() {
		foreach (CoreLoader other in FindObjectsOfType<CoreLoader>()) {
			if (other != this) {
				Destroy(gameObject);
				return;
			}
		}
		DontDestroyOnLoad(gameObject);
	}
}
