using System.Collections.Generic;
using UnityEngine;

// The sword target of a Creature (a child with an InteractableBounds collider): a sword hit hurts
// the creature with the sword's power and knocks it back. The creature turns it off when it dies.
public class SwordableCreature : InteractableObject
{
    public Creature creature;

    private float _damage;
    private KnockBack _knockback;

    public override void Start()
    {
        if (!creature)
        {
            creature = GetComponentInParent<Creature>();
        }
        supportedToolTypes = new List<ToolType> { ToolType.Sword };
        _knockback = new KnockBack();
        _knockback.active = true;
        _knockback.useVectorToTarget = true;
        _knockback.supressY = true;
        base.Start();
    }

    public override void Interact(ToolType tool = ToolType.None, float power = 0f, EpicColor color = EpicColor.None, Stickman actor = null)
    {
        base.Interact(tool, power, color, actor);
        if (tool == ToolType.Sword)
        {
            _damage = power;
            _knockback.force = Mathf.Clamp(_damage * 10f, 15f, 50f);
        }
    }

    public override void OnInteraction()
    {
        base.OnInteraction();
        if (creature && _lastToolInteracted == ToolType.Sword)
        {
            creature.Hurt(_damage, DamageSource.Sword, _knockback);
        }
    }
}
