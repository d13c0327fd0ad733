/*
 * Adds health to an InteractableObject. Interact sets the pending damage from tool power for
 * Pickaxe and Sword, or to zero for Key, before the base interaction runs. OnInteraction subtracts
 * that damage, or exactly 1 when ignoreDamage is set. Update calls OnDeath once health reaches 0
 * while interaction is enabled, and OnDeath turns interaction off, so death fires only once.
 */
using UnityEngine;

public class InteractableDestructable : InteractableObject
{
    public int maxHealth = 6;

    public AudioClip deathClip;

    public bool dead;

    public bool ignoreDamage;

    /// <summary>
    /// Starts at 1 until Setup loads maxHealth.
    /// </summary>
    protected float _hp = 1;
    public float hp { get { return _hp; } }

    /// <summary>
    /// Keeps its last value, so a tool with no case below reuses the previous damage, which starts
    /// at 1.
    /// </summary>
    protected float _damage = 1;

    protected Rigidbody _rigidbody;

    public override void Setup()
    {
        base.Setup();

        _hp = maxHealth;
    }

    public override void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();

        base.Start();
    }

    public override void Update()
    {
        // Negative health is clamped: 2 hp hit with power 5 drops to -3, then becomes 0 here.
        if (_hp <= 0 && enableInteraction)
        {
            _hp = 0;
            OnDeath();
        }

        base.Update();
    }

    public override void Interact(ToolType tool = ToolType.None, float power = 0, EpicColor color = EpicColor.None, Stickman actor = null)
    {
        switch (tool)
        {
            case ToolType.Pickaxe:
                _damage = power;
                break;
            case ToolType.Sword:
                _damage = power;
                break;
            case ToolType.Key:
                _damage = 0;
                break;
            default:
                break;
        }

        base.Interact(tool, power, color, actor);
    }

    public virtual void OnDeath()
    {
        dead = true;
        enableInteraction = false;

        PlayDeathSound();
    }

    public override void OnInteraction()
    {
        base.OnInteraction();

        if (ignoreDamage)
        {
            // With ignoreDamage set, every interaction removes exactly 1 regardless of tool power.
            _hp--;
        }
        else
        {
            _hp -= _damage;
        }
    }

    public virtual void PlayDeathSound()
    {
        if (audioSource && deathClip)
        {
            audioSource.PlayOneShot(deathClip);
        }
    }
}
