/*
 * Holds a static instance that respawns the player. Start takes the object tagged PlayerSpawn as
 * the first checkpoint. Respawn puts the player 7 units above the active checkpoint, may reload a
 * level and recolour the camera background, and then queues and dequeues that checkpoint's music.
 * With no checkpoint, it reloads the scene instead.
 */
using UnityEngine;

public class RespawnManager : MonoBehaviour
{
	public static RespawnManager instance;
	public Checkpoint activeCheckpoint;

    private Vector3 _spawnOffset = new Vector3(0f, 7f, 0f);

    void Awake()
    {
        // Set in Awake so other scripts can reach the instance from their own Start.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        activeCheckpoint = GameObject.FindGameObjectWithTag("PlayerSpawn").GetComponent<Checkpoint>();
    }
	
    public void Respawn()
    {
		if (activeCheckpoint) {
            Player.instance.Respawn(activeCheckpoint.transform.position + _spawnOffset);
			if (activeCheckpoint.levelReload)
				activeCheckpoint.levelReload.LoadLevel ();

			if (activeCheckpoint.changeBackgroundColor) {
				MainCamera.instance.SetBackgroundColor (activeCheckpoint.newBackgroundColor);
			}

			//If there's items in the OnRespawn lists, dequeue/queue the appropriate music
			for (int i = 0; i < activeCheckpoint.queueOnRespawn.Length; i++) {
				MusicController.instance.QueueMusic (activeCheckpoint.queueOnRespawn [i]);
			}

			for (int i = 0; i < activeCheckpoint.dequeueOnRespawn.Length; i++) {
				MusicController.instance.DequeueMusic (activeCheckpoint.dequeueOnRespawn [i]);
			}
		} else {
			SceneLoader.Reload();
		}
    }
}
