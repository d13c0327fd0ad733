/*
 * Starts the assigned cutscene by name when the player enters this trigger. Entries are ignored
 * while the death menu is visible, and the trigger can switch itself off once it has been shown.
 */
using UnityEngine;

public class CutsceneTrigger : MonoBehaviour
{
    public Cutscene cutscene;
    public bool shown = false;
    public bool disableOnShown = true;

    protected virtual void OnTriggerEnter(Collider other)
    {
        if (GameScreen.instance != null && GameScreen.instance.deathMenu != null && GameScreen.instance.deathMenu.visible)
            return;

        if (cutscene && other.CompareTag("Player"))
        {
            // Starting by name makes the controller look up the cutscene in its own list.
            CutsceneController.instance.StartCutscene(cutscene.name);
            if(disableOnShown) { gameObject.SetActive(false); }
            shown = true;
        }
    }
}
