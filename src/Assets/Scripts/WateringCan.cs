/*
 * A carried watering can that plays its pour animation when the "level1" channel announces the
 * watering can, and unsubscribes when destroyed.
 */
using UnityEngine;

//the can the farmer uses to grow the tree in level 1
public class WateringCan : CarriedObject
{
    private Animator _animator;

    protected override void Start()
    {
        base.Start();
        _animator = GetComponentInChildren<Animator>();

        // It subscribes after base.Start so the carried-object setup runs first.
        Messenger.instance.Subscribe("level1", OnLevel1Message);
    }

    private void OnLevel1Message(Message message)
    {
        if (message == null)
        {
            return;
        }

        if (message.message == "wateringcan")
        {
            // Without a child Animator, the message is ignored.
            if (_animator)
            {
                _animator.Play("WateringCan_Pour");
            }
        }
    }

    void OnDestroy()
    {
        if (Messenger.instance)
        {
            Messenger.instance.Unsubscribe("level1", OnLevel1Message);
        }
    }
}
