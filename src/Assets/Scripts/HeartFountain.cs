/*
 * Runs a breakable statue that hides a heart crystal. Hits drive its animator, and death disables
 * all colliders except the base, plays a secret cue and raises the crystal. It also marks the
 * DestroyIfCompleted key done, so Awake removes this component in later loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeartFountain : InteractableDestructable
{
	public GameObject heartCrystal; // the heart crystal behind this statue to appear after death
	public BoxCollider statueBaseCollider; // this one won't be disabled on death for clicking purposes
	private bool _animsActive;
	private DestroyIfCompleted _destroyIfComplete;

	void Awake()
	{
		this._destroyIfComplete = GetComponentInChildren<DestroyIfCompleted>();
		
		// Only this component is destroyed, not the GameObject, when the puzzle key is already
		// completed.
		if (this._destroyIfComplete.enabled && SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(this._destroyIfComplete.key))
		{
			Destroy(this);
		}
	}

	public override void OnDeath ()
	{
		base.OnDeath();

		StartCoroutine(this.SetDeathAnimations());

		List<Collider> colliders = new List<Collider>(GetComponentsInChildren<Collider>());
		foreach (Collider collider in colliders)
		{
			if (collider != this.statueBaseCollider)
			{
				collider.enabled = false;
			}
		}

		// additional effects like sound and particles
		if (MusicController.instance)
		{
			MusicController.instance.SecretFind();
		}
		
		StartCoroutine(this.HeartCrystalAppear());

		this._destroyIfComplete.Complete();
	}

	public IEnumerator SetDeathAnimations ()
	{
		// The Dead flag is set one frame-end later rather than in OnDeath itself.
		yield return new WaitForEndOfFrame();
		this._animators[0].SetBool("Dead", true);
	}

    private IEnumerator HeartCrystalAppear()
    {
        this.heartCrystal.SetActive(true);
        float duration = 0.5f;
        float timeElapsed = 0.0f;
        float ceilingHeight = 4.44f;
        Vector3 startingPos = this.heartCrystal.transform.localPosition;
        Vector3 newPos = new Vector3(this.heartCrystal.transform.localPosition.x, ceilingHeight, this.heartCrystal.transform.localPosition.z);
        // The loop exits because portion clamps at 1 and Lerp then returns newPos exactly, after
        // about 0.5 seconds.
        while (this.heartCrystal.transform.localPosition != newPos)
        {
            timeElapsed += Time.deltaTime;
            if(timeElapsed > duration)
            {
                timeElapsed = duration;
            }
            float portion = timeElapsed / duration;
            this.heartCrystal.transform.localPosition = Vector3.Lerp(startingPos, newPos, portion);
            yield return new WaitForEndOfFrame();
        }
    }

	public override void OnInteraction ()
	{
		base.OnInteraction();

        Animator anim = this._animators[0];

		// The animator stays disabled until the first hit.
		if (!this._animsActive)
		{
			this._animsActive = true;
			anim.enabled = true;
		}

        // A hit that leaves less than 15% health drops it to zero: with maxHealth 100 and 10 HP
        // left, the ratio 0.1 sets _hp to 0 and the HP float to 0.
        float hpRatio = this._hp / this.maxHealth;
        if (hpRatio < 0.15f)
        {
            this._hp = 0;
        }

        anim.SetFloat("HP", this._hp / this.maxHealth);
		anim.SetTrigger("Hit");
	}
}
