/*
 * A cage that reacts to interaction. It plays a Cut animation if the last tool used was a sword,
 * disables clickBounds, and after 1.5 s hides the fake captive and shows the true one.
 */
using System.Collections;
using UnityEngine;

public class HangingCage : InteractableObject
{
	public override void Setup()
	{
		base.Setup();
		this._anim = base.GetComponentInChildren<Animator>();
		this._anim.Play(this.defaultState);
	}

	public override void OnInteraction()
	{
		base.OnInteraction();
		if (this._lastToolInteracted == ToolType.Sword)
		{
			this._anim.SetTrigger("Cut");
		}
		this.clickBounds.enabled = false;
		base.StartCoroutine(this.SwitchCaptives());
	}

	private IEnumerator SwitchCaptives()
	{
		yield return new WaitForSeconds(1.5f);
		if (this.fakeCaptive)
		{
			this.fakeCaptive.gameObject.SetActive(false);
		}
		if (this.trueCaptive)
		{
			this.trueCaptive.gameObject.SetActive(true);
		}
		yield break;
	}

	public Collider clickBounds;

	public Transform fakeCaptive;

	public Transform trueCaptive;

	public string defaultState = "Default";

	private Animator _anim;
}
