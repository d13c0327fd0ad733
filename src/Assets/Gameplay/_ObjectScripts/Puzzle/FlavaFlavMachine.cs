using UnityEngine;

/// <summary>
/// For level 4, the machine expels the nugget when it is powered.
/// </summary>
public class FlavaFlavMachine : Powerable {

    /// <summary>
    /// The reference to the nugget
    /// </summary>
    public CarriedObject nugget;

    /// <summary>
    /// Whether the nugget has been expeled
    /// </summary>
    public bool nuggetExpeled = false;

    /// <summary>
    /// The animator for the machine animation
    /// </summary>
    private Animator _animator;

    /// <summary>
    /// Counter so delay the animation, so the PC has time to see it
    /// </summary>
    private float _nuggetExpulsionCounter = 0f;

    /// <summary>
    /// Setup
    /// </summary>
    private void Start() 
    {
        nugget.gameObject.SetActive(false);
        _animator = GetComponentInChildren<Animator>();

    }

    /// <summary>
    /// Expel the item when powered on. But wait a little or the animation is jarring
    /// </summary>
    protected override void Update()
    {
        base.Update();
        // nuggetExpeled never goes back to false, so the nugget is expelled at most once, even if
        // power is cycled.
        if(powered && !nuggetExpeled)
        {
            // OnPowered sets the counter to 2 s. Expulsion happens on the first powered frame
            // after it reaches zero or below.
            if(_nuggetExpulsionCounter > 0f)
            {
                // The countdown pauses while unpowered, and powering again restarts it at 2 s
                // through OnPowered.
                _nuggetExpulsionCounter -= Time.deltaTime;
            }
            else
            {
                nuggetExpeled = true;
                ExpelNugget();
            }
        }
    }

    /// <summary>
    /// Set the appropriate animations
    /// </summary>
    protected override void OnPowered()
    {
        base.OnPowered();
        _nuggetExpulsionCounter = 2f;
        _animator.SetTrigger("Activate");
    }

    /// <summary>
    /// Only the base unpowered behaviour
    /// </summary>
    protected override void OnUnpowered()
    {
        base.OnUnpowered();
    }

    /// <summary>
    /// Expel the nugget from the top of the machine
    /// </summary>
    protected void ExpelNugget()
    {
        nugget.gameObject.SetActive(true);
        // The nugget is activated before the impulse so its rigidbody takes part in physics. A
        // (-5, 5, 0) impulse throws it up and toward negative x.
        nugget.rigidbody.AddForce(new Vector3(-5f,5f,0f),ForceMode.Impulse);
        //animator
        _animator.SetTrigger("Finished");
    }

}
