using UnityEngine;

// A part of a level that is put back as new when the player respawns at a checkpoint that names it (Checkpoint.levelReload):
// LoadLevel removes the part as it is now (level) and adds a fresh copy of levelPrefab in its place, under this loader.
public class AdditiveLevelLoader : MonoBehaviour {
	public GameObject levelPrefab;
	public GameObject level;

	public void LoadLevel() {
		if (!levelPrefab) {
			Debug.LogWarning("AdditiveLevelLoader " + name + " has no level to load");
			return;
		}
		if (level) {
			Destroy(level);
		}
		level = Instantiate(levelPrefab, transform.position, transform.rotation);
		level.transform.parent = transform;
	}
}
