using UnityEngine;

// A goblink: a walking enemy that starts asleep. While asleep it neither chases nor attacks.
// It wakes when the player comes into its sight trigger, when it is hurt, when Wake() is called
// (e.g. the glacier crashing down) or when a "goblink" "wake" message comes from something within
// wakeRadius (a chopped fence). Waking publishes "goblink" "wakedistance", dying publishes
// "goblink" "destroyed" (Level7Music counts the goblinks awake).
public class EnemyGoblink : EnemyMoving
{
    [Header("Sleeping")]
    public bool sleeping = true;
    [Tooltip("Wake when the player enters the sight trigger")]
    public bool wakeOnSight = true;
    [Tooltip("How far a \"wake\" message's sender may be (0 = any distance)")]
    public float wakeRadius;
    public AudioClip wakeSound;

    private bool _subscribed;

    protected override void Start()
    {
        base.Start();

        if (animator)
        {
            animator.SetBool("Sleeping", sleeping);
        }

        if (Messenger.instance)
        {
            Messenger.instance.Subscribe("goblink", OnGoblinkMessage);
            _subscribed = true;
        }
    }

    protected override void UpdateAlive()
    {
        if (sleeping)
        {
            if (wakeOnSight && sightTrigger && sightTrigger.playerIsPresent)
            {
                Wake();
            }
            else
            {
                return;
            }
        }

        base.UpdateAlive();
    }

    public void Wake()
    {
        if (!sleeping || currentAction == CreatureAction.Dying || currentAction == CreatureAction.Dead)
        {
            return;
        }

        sleeping = false;

        if (animator)
        {
            animator.SetBool("Sleeping", false);
            animator.SetTrigger("Wake");
        }
        if (_audioSource && wakeSound)
        {
            _audioSource.PlayOneShot(wakeSound);
        }
        if (Messenger.instance)
        {
            Messenger.instance.Publish("goblink", new Message(this, "wakedistance"));
        }
    }

    public override bool Hurt(float amount = 1, DamageSource damageSource = DamageSource.Generic, KnockBack knockBack = null)
    {
        bool hurt = base.Hurt(amount, damageSource, knockBack);
        if (hurt && sleeping)
        {
            Wake();
        }
        return hurt;
    }

    public override void DeathComplete()
    {
        base.DeathComplete();
        if (Messenger.instance)
        {
            Messenger.instance.Publish("goblink", new Message(this, "destroyed"));
        }
    }

    private void OnGoblinkMessage(Message message)
    {
        if (message.message != "wake" || !sleeping)
        {
            return;
        }

        Component sender = message.sender as Component;
        if (wakeRadius > 0f && sender && Vector3.Distance(sender.transform.position, transform.position) > wakeRadius)
        {
            return;
        }

        Wake();
    }

    private void OnDestroy()
    {
        if (_subscribed && Messenger.instance)
        {
            Messenger.instance.Unsubscribe("goblink", OnGoblinkMessage);
        }
    }
}
