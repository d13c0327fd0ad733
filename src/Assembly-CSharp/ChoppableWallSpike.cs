/*
 * A choppable wall spike that waits 0.16 s after dying and then activates a separate falling-spike
 * object, once. A pickaxe kill also plays "Fall", and the click bounds are disabled on any death.
 */
using UnityEngine;

public class ChoppableWallSpike : InteractableDestructable
{
    public Collider clickBounds;

    public WallSpikeFalling broken;

    private Animator _anim;

    private Quaternion _defaultRot;

    private Quaternion _neutralRot;

    public bool isDead;

    private bool _brokenSpikeEnabled;

    private float _deathTimer = 0.16f;

    public override void Setup()
    {
        base.Setup();
        _anim = GetComponentInChildren<Animator>();
    }

    public override void OnDeath()
    {
        _anim.SetBool("IsDead", true);
        base.OnDeath();
        if (_lastToolInteracted == ToolType.Pickaxe)
        {
            _anim.SetTrigger("Fall");
        }
        clickBounds.enabled = false;
        isDead = true;
    }

    public override void OnInteraction()
    {
        base.OnInteraction();
        // Only hits that leave health above zero play "Hit".
        if (_hp > 0f)
        {
            _anim.SetTrigger("Hit");
        }
    }

    public override void Update()
    {
        base.Update();
        if (!_brokenSpikeEnabled && isDead)
        {
            // Counts down only while the spike is dead and the broken spike is not yet shown.
            _deathTimer -= Time.deltaTime;
            if (_deathTimer <= 0f)
            {
                broken.gameObject.SetActive(true);
                _brokenSpikeEnabled = true;
            }
        }
    }
}
