/*
 * Routes tool interactions to a mimic chest: the first sword or key use wakes it, and later sword
 * hits damage it with knockback.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyMimicChestInteractable : InteractableObject {
    public EnemyMimicChest mimic;
    public bool armored;
    private float _damage;
    private KnockBack _knockback;

    public override void Start() {
        if (!mimic) {
            mimic = GetComponent<EnemyMimicChest>();
        }
        // Only the sword and the key can interact with the chest.
        supportedToolTypes = new List<ToolType> { ToolType.Sword, ToolType.Key };
        _knockback = new KnockBack();
        _knockback.active = true;
        _knockback.useVectorToTarget = true;
        _knockback.supressY = true;
        base.Start();
    }

    public override void Interact(ToolType tool = ToolType.None, float power = 0f, EpicColor color = EpicColor.None, Stickman actor = null) {
        base.Interact(tool, power, color, actor);
        if (tool == ToolType.Sword) {
            _damage = power;
            // Scales knockback with sword power and clamps it to the 15 to 50 range, e.g. power 2
            // gives 20, power 1 gives 15 and power 8 gives 50.
            _knockback.force = Mathf.Clamp(_damage * 10f, 15f, 50f);
        }
    }

    public override void OnInteraction() {
        // The first interaction with either supported tool only unlocks the mimic; damage applies
        // only to later sword hits.
        if (!mimic.unlocked) {
            mimic.Unlock();
        } else if (_lastToolInteracted == ToolType.Sword) {
            mimic.Hurt(_damage, DamageSource.Sword, _knockback);
        }
        base.OnInteraction();
        // Set after the base handling so the chest can still be hit by further interactions.
        enableInteraction = true;
    }
}
