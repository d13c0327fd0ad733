/*
 * A respawn checkpoint that activates once, either when the player enters its child PlayerTrigger
 * or when a "checkpoint" message matches messageTrigger. Activation makes it RespawnManager's
 * active checkpoint and plays its animation after delay. It can also publish its own message on
 * the same channel, which lets one checkpoint activate another.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    public bool activated;

    public float delay;

    public AdditiveLevelLoader levelReload;

    public MusicQueue[] queueOnRespawn;

    public MusicQueue[] dequeueOnRespawn;

    public string messageTrigger;

    public string messageOnActivate;

    private PlayerTrigger _playerTrigger;

    private Animator _anim;

    public bool changeBackgroundColor;

    public Color newBackgroundColor;

    public void Start()
    {
        _playerTrigger = GetComponentInChildren<PlayerTrigger>();
        _anim = GetComponentInChildren<Animator>();
        Messenger.instance.Subscribe("checkpoint", OnCheckpointMessage);
        // Without the full-game unlock the checkpoint removes itself after subscribing; OnDestroy
        // handles the unsubscribe.
        if (!SaveGameManager.instance.purchaseData.fullGameUnlocked)
        {
            Object.Destroy(base.gameObject);
        }
    }

    public void Update()
    {
        if (!activated && _playerTrigger && _playerTrigger.playerIsPresent)
        {
            Activate();
        }
    }

    public System.Collections.IEnumerator Animate()
    {
        yield return new WaitForSeconds(delay);
        if (_anim)
        {
            _anim.SetTrigger("Activate");
        }
    }

    private void OnCheckpointMessage(Message message)
    {
        // With an empty messageTrigger, the checkpoint ignores all messages.
        if (!activated && !string.IsNullOrEmpty(messageTrigger) && message.message == messageTrigger)
        {
            Activate();
        }
    }

    public void Activate()
    {
        activated = true;
        // The animation runs only when a RespawnManager exists, but the activated flag stays set
        // either way.
        if (RespawnManager.instance)
        {
            RespawnManager.instance.activeCheckpoint = this;
            StartCoroutine(Animate());
        }
        if (!string.IsNullOrEmpty(messageOnActivate))
        {
            Messenger.instance.Publish("checkpoint", new Message(this, messageOnActivate));
        }
    }

    private void OnDestroy()
    {
        if (Messenger.instance)
            Messenger.instance.Unsubscribe("checkpoint", OnCheckpointMessage);
    }
}
