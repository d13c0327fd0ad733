using UnityEngine;

/// <summary>
/// Each rain hit also fires the named trigger on an Animator found on this object or its children.
/// </summary>
public class RainableAnimationTrigger : Rainable 
{
	public string trigger = "Trigger";

    public override void OnRain()
    {
        base.OnRain();
        Animator anim = GetComponentInChildren<Animator>();
        anim.SetTrigger(trigger);
    }
}
