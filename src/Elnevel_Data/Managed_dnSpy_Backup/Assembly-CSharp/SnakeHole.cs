/*
 * A snake hole that eats egg drawings. An egg whose EggEffect-tagged collider stays in the trigger
 * is captured and marked inSnakeZone. On the next Update the hole plays Eat, moves the egg to the
 * mouth and starts a cinematic at the end of the frame. After 4 s the cinematic ends and the
 * renderers change to the next color.
 */
using System.Collections;
using UnityEngine;

public class SnakeHole : MonoBehaviour
{
	private void Start()
	{
		this._animator = base.GetComponentInChildren<Animator>();
		this.ChangeColor();
	}

	private void OnTriggerStay(Collider other)
	{
		// Only one egg is held at a time; Update clears _egg once it has handled it.
		if (base.enabled && !this._egg && other.tag == "EggEffect")
		{
			this._egg = other.GetComponent<EggEffect>().egg;
			this._egg.inSnakeZone = true;
		}
	}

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

	private void ChangeColor()
	{
		for (int i = 0; i < this.tintedRenderers.Length; i++)
		{
			this.tintedRenderers[i].material.color = this.colors[this._colorIndex];
		}
		// The index wraps around: with three colors it runs 0, 1, 2, 0. Start applies color 0
		// first.
		this._colorIndex = (this._colorIndex + 1) % this.colors.Length;
	}

	private IEnumerator StartCinematic()
	{
		yield return new WaitForEndOfFrame();
		MainCamera.instance.StartCinematic(base.transform.position, 0f, true, true, true);
		yield break;
	}

	public Renderer[] tintedRenderers;

	public Color[] colors;

	public Transform mouth;

	private EggDrawing _egg;

	private Animator _animator;

	private int _colorIndex;

	private bool _eatingEgg;

	private float _eatTimer;
}
