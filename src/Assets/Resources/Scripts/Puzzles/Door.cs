/*
 * A door opened by interaction. In the DLC, key doors remember being unlocked through a puzzle ID.
 * At Start, a door already unlocked drops its lock requirements; otherwise its locks are tinted.
 * Opening a key door runs Unlock, which strips the requirements, records the ID and triggers the
 * open animation a second later. Other doors open at once. Close plays the reverse and restores
 * the interaction bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Door : InteractableObject {

    public bool open = false;
    public List<Renderer> keyLocks = new List<Renderer>();
    public GameObject lockBox;
    public GameObject lockSmoke;
    public AudioClip unlock;
    public Renderer keyFrame;

    InteractableBounds _interactableBounds;

    public string puzzleID
    {
        get
        {
            if (DLCManager.instance && DLCManager.instance.isDLC)
            {
                // The ID joins the room, the object name and the position text, then lowercases
                // the result. Outside the DLC it is empty.
                return (DLCManager.instance.currentRoom + gameObject.name + this.transform.position.ToString()).ToLowerInvariant();
            }
            return string.Empty;
        }
    }

    public override void Start()
    {
        // The bounds are fetched before base.Start runs.
        _interactableBounds = GetComponentInChildren<InteractableBounds>();

        if (supportedToolTypes.Contains(ToolType.Key))
        {
            // The saved check only happens in the DLC. Otherwise a key door is always tinted.
            if (DLCManager.instance && DLCManager.instance.isDLC && SaveGameManager.instance.drawnBelowData.completedPuzzles.Contains(puzzleID))
            {
                Destroy(lockSmoke);
                RemoveLockRequirements();
            }
            else
            {
                Color color = EpicColors.GetColorFromEnum(interactableColor);
                if (keyFrame)
                {
                    keyFrame.material.color = color;
                }

                foreach (Renderer r in keyLocks)
                {
                    r.material.color = color;
                }
            }
        }

        base.Start();
    }

    public override void OnInteraction()
    {
        base.OnInteraction();
        Open();
        // The bounds are hidden after opening. Close re-enables them.
        _interactableBounds.gameObject.SetActive(false);
    }

    public virtual void Open()
    {
        if (supportedToolTypes.Contains(ToolType.Key))
        {
            StartCoroutine(Unlock());
        }
        else
        {
            open = true;
            _animators[0].SetTrigger("Open");
        }
    }

    IEnumerator Unlock()
    {
        audioSource.PlayOneShot(unlock);
        if (keyFrame)
        {
            keyFrame.material.color = Color.white;
        }
        lockSmoke.SetActive(true);
        RemoveLockRequirements();
        // The DLC save is only flagged as pending here, not written.
        SaveGameManager.instance.drawnBelowData.completedPuzzles.Add(puzzleID);
        SaveGameManager.instance.DLCneedsToSave = true;
        yield return new WaitForSeconds(1f);
        open = true;
        _animators[0].SetTrigger("Open");
    }

    public void RemoveLockRequirements()
    {
        // Leaving only ToolType.None means a later Open takes the non-key branch and plays the
        // animation directly.
        supportedToolTypes.Clear();
        supportedToolTypes.Add(ToolType.None);
        interactableColor = EpicColor.None;
        Destroy(lockBox);
        keyLocks.Clear();
    }

    public virtual void Close()
    {
        open = false;
        _animators[0].SetTrigger("Close");
        if (_interactableBounds)
        {
            _interactableBounds.gameObject.SetActive(true);
        }
    }
}
