/*
 * Keeps retrying the parent trigger every physics step the collider stays inside, until the
 * cutscene is shown.
 */
using UnityEngine;

public class CutsceneTriggerPersistent : CutsceneTrigger
{
    private void OnTriggerStay(Collider other)
    {
        if(enabled && !shown)
        {
            OnTriggerEnter(other);
        }
    }
}
