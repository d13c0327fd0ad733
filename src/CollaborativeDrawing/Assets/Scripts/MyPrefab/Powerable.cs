/*
 * Tracks whether every Wireable in powerBoxes is activated and calls OnPowered or OnUnpowered,
 * empty hooks for subclasses, on each change. An empty powerBoxes array counts as fully powered on
 * the first Update, and one inactive box is enough to cut power.
 */
using UnityEngine;

public class Powerable : MonoBehaviour {

    public bool powered;

    public Wireable[] powerBoxes;

    protected virtual void Update () {
        if (!powered)
        {
            bool allPowered = true;
            for (int i = 0; i < powerBoxes.Length; i++)
            {
                if (!powerBoxes[i].activated)
                {
                    allPowered = false;
                }
            }
            if (allPowered)
            {
                powered = true;
                OnPowered();
            }
        }
        else
        {
            for (int i = 0; i < powerBoxes.Length; i++)
            {
                if (!powerBoxes[i].activated)
                {
                    powered = false;
                    OnUnpowered();
                }
            }
        }
    }

    protected virtual void OnPowered()
    {

    }

    protected virtual void OnUnpowered()
    {

    }
}
