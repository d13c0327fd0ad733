/*
 * On Awake, loads the clip "Music/" + trackName into the first AudioSource on this object or its
 * children, then plays it if playOnAwake is set.
 */
using UnityEngine;
using Epic2AssetBundleManager;

public class LoadMusic : MonoBehaviour {
	public string trackName;
	
	private void Awake() {
		var source = GetComponentInChildren<AudioSource>();
		if (source) {
			source.clip = AssetBundleManager.Load<AudioClip>("Music/" + trackName);
			if (source.playOnAwake) {
				source.Play();
			}
		}
	}
}
