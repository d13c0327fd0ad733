/*
 * Switches the level music by how many goblinks are awake: four or more queue Special2, one to
 * three queue Special1 and none queues Calm, each time dequeuing the other two. The count is
 * redone whenever a goblink message reports waking or destruction, over the goblinks found at
 * Start.
 */
using UnityEngine;

using System.Collections.Generic;

public class Level7Music : MonoBehaviour {

	int _goblinksAwake = 0;
	List<EnemyGoblink> _goblinks;

	// Use this for initialization
	void Start () {
		// FindObjectsOfType returns only active objects, so goblinks inactive at Start are never
		// counted.
		_goblinks = new List<EnemyGoblink>(FindObjectsOfType<EnemyGoblink>());
		Messenger.instance.Subscribe("goblink", OnGoblinkMessage);
	}

	void OnGoblinkMessage(Message message) {
		if(message.message == "wakedistance" || message.message == "wake" || message.message == "destroyed") {
			SetMusic();
		}
	}

	void OnDestroy() {
		if (Messenger.instance) {
			Messenger.instance.Unsubscribe ("goblink", OnGoblinkMessage);
		}
	}

	void SetMusic() {
		_goblinksAwake = 0;
		for (int i = 0; i < _goblinks.Count; i++) {
			// The Unity null check skips destroyed goblinks, which therefore count as not awake.
			if (_goblinks[i] && !_goblinks[i].sleeping && _goblinks[i].currentAction != CreatureAction.Dead) {
				_goblinksAwake++;
			}
		}
		if(_goblinksAwake > 3) {
			MusicController.instance.QueueMusic(MusicQueue.Special2);
			MusicController.instance.DequeueMusic(MusicQueue.Special1);
			MusicController.instance.DequeueMusic(MusicQueue.Calm);
		} else if(_goblinksAwake > 0) {
			MusicController.instance.QueueMusic(MusicQueue.Special1);
			MusicController.instance.DequeueMusic(MusicQueue.Special2);
			MusicController.instance.DequeueMusic(MusicQueue.Calm);
		} else {
			MusicController.instance.QueueMusic(MusicQueue.Calm);
			MusicController.instance.DequeueMusic(MusicQueue.Special1);
			MusicController.instance.DequeueMusic(MusicQueue.Special2);
		}
	}
}
