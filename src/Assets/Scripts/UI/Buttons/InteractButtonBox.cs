/*
 * Button that plays a press animation and resets its damage when powered, and plays the
 * interaction sound on every press, powered or not. FireMethod invokes the first persistent
 * listener of an event by name with SendMessage.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InteractButtonBox : PoweredInteractable
{
	public Animator _anim;
	public string pressState = "Press";

	public override void Start()
	{
		base.Start();
		_anim = GetComponentInChildren<Animator>();
	}

	public override void OnInteraction()
	{
		if (powered)
		{
			if (_anim)
			{
				_anim.SetTrigger(pressState);
			}
			// A powered press zeroes the inherited _damage value.
			_damage = 0f;
		}
		PlayInteractionSound();
		base.OnInteraction();
	}

	public void FireMethod(EventTrigger.TriggerEvent method)
	{
		// Only listener 0 is used; the target must be a MonoBehaviour, and the method is called by
		// name without arguments.
		MonoBehaviour monoBehaviour = method.GetPersistentTarget(0) as MonoBehaviour;
		monoBehaviour.SendMessage(method.GetPersistentMethodName(0));
	}
}
