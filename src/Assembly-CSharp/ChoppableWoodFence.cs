/*
 * A choppable fence that topples, disappears and pulls nearby fences down with it. On death it
 * turns physical and is knocked over with a torque. It then publishes "destroyed" on the fence
 * channel and, unless suppressed, wakes goblins. Fences within 4 units that hear the message stop
 * waking goblins and drop their health half a second later, so the fences pulled down this way
 * fall silently.
 */
using UnityEngine;

public class ChoppableWoodFence : InteractableDestructable
{
    public Collider clickBounds;

    private Animator _anim;

    private Quaternion _defaultRot;

    public bool isDead;

    private bool _knockedOver;

    private float _deathCounter = 4f;

    public bool wakeGoblins = true;

    public Vector3 lastWakeGoblin;

    private float _neighborCutCounter;

    public override void Start()
    {
        base.Start();
        Messenger.instance.Subscribe("fence", OnFenceMessage);
        lastWakeGoblin = base.transform.position;
    }

    public override void Setup()
    {
        base.Setup();
        _anim = GetComponentInChildren<Animator>();
        // Kept kinematic until death so the fence stands still.
        _rigidbody.isKinematic = true;
        _defaultRot = base.transform.rotation;
    }

    public override void OnDeath()
    {
        base.OnDeath();
        _anim.SetTrigger("Cut");
        clickBounds.enabled = false;
        isDead = true;
        _rigidbody.isKinematic = false;
        _rigidbody.AddTorque(Vector3.forward * 2f, ForceMode.Impulse);
        // Unsubscribing before publishing keeps the dying fence from reacting to its own message.
        Messenger.instance.Unsubscribe("fence", OnFenceMessage);
        Messenger.instance.Publish("fence", new Message(this, "destroyed"));
        if (wakeGoblins)
        {
            Messenger.instance.Publish("goblink", new Message(this, "wake"));
        }
    }

    public override void Update()
    {
        if (_neighborCutCounter > 0f)
        {
            _neighborCutCounter -= Time.deltaTime;
            if (_neighborCutCounter <= 0f)
            {
                // Drops health below zero half a second after a nearby fence fell.
                _hp = -1f;
            }
        }
        base.Update();
        // Once the fence has rotated away from its start pose, a 4 s countdown begins: "IsDead" is
        // set with 1 s left and the object is destroyed at 0.
        if (base.transform.rotation != _defaultRot)
        {
            _deathCounter -= Time.deltaTime;
            if (_deathCounter <= 1f && !_knockedOver)
            {
                _knockedOver = true;
                _anim.SetBool("IsDead", true);
            }
            if (_deathCounter <= 0f)
            {
                Object.Destroy(base.gameObject);
            }
        }
    }

    public void OnFenceMessage(Message message)
    {
        // A zero counter means this fence has not been triggered yet, so it reacts only to the
        // first nearby destruction.
        if (!(message.message != "destroyed") && _neighborCutCounter == 0f)
        {
            ChoppableWoodFence choppableWoodFence = message.sender as ChoppableWoodFence;
            if (choppableWoodFence && Vector3.Distance(choppableWoodFence.transform.position, base.transform.position) < 4f)
            {
                wakeGoblins = false;
                _neighborCutCounter = 0.5f;
            }
        }
    }
}
