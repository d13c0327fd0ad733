using System.Collections;
using UnityEngine;

// Token: 0x020004FB RID: 1275
public class SnakeHole : MonoBehaviour
{
	// Token: 0x060026B1 RID: 9905 RVA: 0x0013C514 File Offset: 0x0013A714
	private void Start()
	{
		this._animator = base.GetComponentInChildren<Animator>();
		this.ChangeColor();
	}

	// Token: 0x060026B2 RID: 9906 RVA: 0x0013C530 File Offset: 0x0013A730
	private void OnTriggerStay(Collider other)
	{
		if (base.enabled && !this._egg && other.tag == "EggEffect")
		{
			this._egg = other.GetComponent<EggEffect>().egg;
			this._egg.inSnakeZone = true;
		}
	}

	// Token: 0x060026B3 RID: 9907 RVA: 0x0013C588 File Offset: 0x0013A788
	public void Update()
	{
		if (this._eatingEgg)
		{
			this._eatTimer -= Time.deltaTime;
			if (this._eatTimer < 0f)
			{
				this.ChangeColor();
				MainCamera.instance.EndCinematic(true);
				this._eatingEgg = false;
			}
		}
		if (this._egg)
		{
			this._animator.SetTrigger("Eat");
			this._egg.Eat(this.mouth.position, 0.75f, 1.75f);
			this._eatingEgg = true;
			this._eatTimer = 4f;
			base.StartCoroutine(this.StartCinematic());
			this._egg = null;
		}
	}

	// Token: 0x060026B4 RID: 9908 RVA: 0x0013C644 File Offset: 0x0013A844
	private void ChangeColor()
	{
		for (int i = 0; i < this.tintedRenderers.Length; i++)
		{
			this.tintedRenderers[i].material.color = this.colors[this._colorIndex];
		}
		this._colorIndex = (this._colorIndex + 1) % this.colors.Length;
	}

	// Token: 0x060026B5 RID: 9909 RVA: 0x0013C69A File Offset: 0x0013A89A
	private IEnumerator StartCinematic()
	{
		yield return new WaitForEndOfFrame();
		MainCamera.instance.StartCinematic(base.transform.position, 0f, true, true, true);
		yield break;
	}

	// Token: 0x0400274B RID: 10059
	public Renderer[] tintedRenderers;

	// Token: 0x0400274C RID: 10060
	public Color[] colors;

	// Token: 0x0400274D RID: 10061
	public Transform mouth;

	// Token: 0x0400274E RID: 10062
	private EggDrawing _egg;

	// Token: 0x0400274F RID: 10063
	private Animator _animator;

	// Token: 0x04002750 RID: 10064
	private int _colorIndex;

	// Token: 0x04002751 RID: 10065
	private bool _eatingEgg;

	// Token: 0x04002752 RID: 10066
	private float _eatTimer;
}
