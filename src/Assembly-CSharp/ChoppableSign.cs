/*
 * A choppable sign whose death depends on the last tool used. A pickaxe plays "Fall" and turns the
 * sign to zero x tilt over 0.75 seconds; any other tool plays "Cut". Either way the click bounds
 * are disabled.
 */
using UnityEngine;

public class ChoppableSign : InteractableDestructable
{
    public Collider clickBounds;

    private Animator _anim;

    private Quaternion _defaultRot;

    private Quaternion _neutralRot;

    private float _fallTime = 0.75f;

    private float _fallTimer;

    public bool isDead;

    private bool _hitWithPickaxe;

    public override void Setup()
    {
        base.Setup();
        _anim = GetComponentInChildren<Animator>();
        _defaultRot = base.transform.rotation;
        // Keeps the start rotation's y and z angles but zeroes x; Update blends toward this after
        // a pickaxe kill.
        _neutralRot = Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, base.transform.rotation.eulerAngles.z);
    }

    public override void OnDeath()
    {
        _anim.SetBool("IsDead", true);
        base.OnDeath();
        if (_lastToolInteracted == ToolType.Pickaxe)
        {
            _anim.SetTrigger("Fall");
            _hitWithPickaxe = true;
        }
        else
        {
            _anim.SetTrigger("Cut");
        }
        clickBounds.enabled = false;
        isDead = true;
    }

    public override void OnInteraction()
    {
        base.OnInteraction();
        _anim.SetTrigger("Hit");
    }

    public override void Update()
    {
        base.Update();
        if (isDead && _hitWithPickaxe && _fallTimer < _fallTime)
        {
            _fallTimer += Time.deltaTime;
            // This is a linear blend by elapsed time: at 0.375 s the sign is halfway to the
            // neutral rotation, and the timer stops once it reaches 0.75 s.
            base.transform.rotation = Quaternion.Lerp(_defaultRot, _neutralRot, _fallTimer / _fallTime);
        }
    }
}
