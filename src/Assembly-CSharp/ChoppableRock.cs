/*
 * A destructible rock chopped by interaction, which stays gone once destroyed in DLC rooms. Its
 * puzzleID combines room, object name and position. The ID is stored in the save data on death,
 * and on reload Start deletes the rock when it finds the ID. Grey rocks start non-interactable
 * until TurnBrown schedules a change; Update counts down the delay, then enables interaction and
 * plays "Brown".
 */
using System.Collections;
using UnityEngine;

public class ChoppableRock : InteractableDestructable
{
    private bool _animsActive;

    public bool isGrey;

    public string puzzleID
    {
        get
        {
            if (DLCManager.instance && DLCManager.instance.isDLC)
            {
                // The position's string form is part of the key, so moving the rock in the scene
                // gives it a new ID that an earlier save no longer matches. Outside DLC the ID is
                // empty, and every use of it is behind the DLC check.
                return (DLCManager.instance.currentRoom + base.gameObject.name + base.transform.position).ToLowerInvariant();
            }
            return string.Empty;
        }
    }

    public override void Start()
    {
        if (DLCManager.instance && DLCManager.instance.isDLC && SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleID))
        {
            Object.Destroy(base.gameObject);
        }
        base.Start();
    }

    public override void Setup()
    {
        base.Setup();
        Animator[] animators = _animators;
        foreach (Animator animator in animators)
        {
            // Grey rocks animate with the "Grey" trigger, while other rocks have their animators
            // switched off until the first hit.
            if (isGrey)
            {
                animator.SetTrigger("Grey");
                continue;
            }
            animator.enabled = false;
        }
        enableInteraction = !isGrey;
    }

    public override void OnDeath()
    {
        base.OnDeath();
        StartCoroutine(SetDeathAnimations());
        Collider[] componentsInChildren = GetComponentsInChildren<Collider>();
        foreach (Collider collider in componentsInChildren)
        {
            collider.enabled = false;
        }
        // The Contains check keeps the ID from being added twice and avoids flagging a save when
        // nothing changed.
        if (DLCManager.instance && DLCManager.instance.isDLC && !SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleID))
        {
            SaveGameManager.instance.DLCneedsToSave = true;
            SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(puzzleID);
        }
    }

    public IEnumerator SetDeathAnimations()
    {
        // Sets "Dead" at the end of the current frame rather than immediately.
        yield return new WaitForEndOfFrame();
        Animator[] animators = _animators;
        foreach (Animator animator in animators)
        {
            animator.SetBool("Dead", true);
        }
    }

    public override void OnInteraction()
    {
        base.OnInteraction();
        foreach (Animator animator in _animators)
        {
            if (!_animsActive)
            {
                animator.enabled = true;
            }
            // Below 15% health the hit becomes fatal. With maxHealth 10 and _hp 1.2, 0.12 < 0.15,
            // so _hp becomes 0 and the animator receives HP 0.
            float healthLeft = _hp / maxHealth;
            if (healthLeft < 0.15f)
            {
                _hp = 0f;
            }
            animator.SetFloat("HP", _hp / maxHealth);
            animator.SetTrigger("Hit");
        }
        if (!_animsActive)
        {
            _animsActive = true;
        }
    }

    private float _brownDelay;

    public bool brownTrigger;

    public override void Update()
    {
        base.Update();
        if (brownTrigger)
        {
            if (_brownDelay > 0f)
            {
                _brownDelay -= Time.deltaTime;
                return;
            }
            brownTrigger = false;
            if (isGrey)
            {
                enableInteraction = true;
                Animator[] animators = _animators;
                foreach (Animator animator in animators)
                {
                    animator.SetTrigger("Brown");
                }
            }
        }
    }

    public bool TurnBrown(float delay)
    {
        if (isGrey)
        {
            _brownDelay = delay;
            brownTrigger = true;
            return true;
        }
        return false;
    }
}
