using System.Collections;
using UnityEngine;

// Token: 0x020006F6 RID: 1782
public class HangingCage : InteractableObject
{
	// Token: 0x06002D2E RID: 11566 RVA: 0x0014E098 File Offset: 0x0014C298
	public override void Setup()
	{
		base.Setup();
		this._anim = base.GetComponentInChildren<Animator>();
		this._anim.Play(this.defaultState);
	}

	// Token: 0x06002D2F RID: 11567 RVA: 0x0014E0B7 File Offset: 0x0014C2B7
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

	// Token: 0x06002D30 RID: 11568 RVA: 0x0014E0F4 File Offset: 0x0014C2F4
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

	// Token: 0x040030E6 RID: 12518
	public Collider clickBounds;

	// Token: 0x040030E7 RID: 12519
	public Transform fakeCaptive;

	// Token: 0x040030E8 RID: 12520
	public Transform trueCaptive;

	// Token: 0x040030E9 RID: 12521
	public string defaultState = "Default";

	// Token: 0x040030EA RID: 12522
	private Animator _anim;
}
