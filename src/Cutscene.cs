/*
 * Registers itself with the cutscene controller in Awake and removes itself when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Cutscene : MonoBehaviour
{
    public bool skippable;
    public List<CutsceneInstruction> instructions;

    public float skipDelay = 0.5f;

    private void Awake()
    {
        CutsceneController.instance.TryAddCutscene(this);
    }

    private void OnDestroy()
    {
        // Both checks let teardown run after the controller or its list is gone.
        if (CutsceneController.instance && CutsceneController.instance.cutscenes != null)
        {
            CutsceneController.instance.cutscenes.Remove(this);
        }
    }
}
