/*
 * Shows or hides a group of nests, renderers, animators and objects as the player enters and
 * leaves a trigger. visibleOnEnter picks the mode: the group starts hidden and appears while the
 * player is inside, or starts shown and hides while inside. Player death counts as leaving,
 * through a subscription removed in OnDestroy.
 */
using UnityEngine;

public class TriggerToggleRenderer : MonoBehaviour {

    public Animator[] toggleAnimators;
    public Renderer[] toggleRenderers;
    public GameObject[] toggleGameObjects;
    public Nest[] toggleNests;
    public bool visibleOnEnter;
    public bool _toggledOn;

    void Start () {
        if (visibleOnEnter)
        {
            ToggleOff();
        } else
        {
            ToggleOn();
        }

        if(Player.instance)
        {
            Player.instance.OnDeath += PlayerExit;
        }
    }

    void OnTriggerEnter (Collider col) {
        if (col.CompareTag("Player")) {
            // With visibleOnEnter a hidden group is shown; in either mode a shown group is hidden,
            // and without visibleOnEnter a hidden group stays hidden.
            if(visibleOnEnter && !_toggledOn)
            {
                ToggleOn();
            } else if(_toggledOn)
            {
                ToggleOff();
            }
        }
    }

    void OnTriggerExit (Collider col) {
        if (col.CompareTag("Player"))
        {
            PlayerExit();
        }
    }

    public void PlayerExit()
    {
        // Restores the mode's starting state, so a call when it is already restored does nothing,
        // as with a death after exiting.
        if (visibleOnEnter && _toggledOn)
        {
            ToggleOff();
        }
        else if (!visibleOnEnter && !_toggledOn)
        {
            ToggleOn();
        }
    }

    void OnDestroy()
    {
        if (Player.instance)
        {
            Player.instance.OnDeath -= PlayerExit;
        }
    }

    void ToggleOn() {
        _toggledOn = true;

        for (int i = 0; i < toggleNests.Length; i++)
        {
            toggleNests[i].gameObject.SetActive(true);

            // A nest's hatchable is toggled with it only if one is assigned.
            if(toggleNests[i].hatchable)
            {
                toggleNests[i].hatchable.gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < toggleRenderers.Length; i++)
        {
            toggleRenderers[i].enabled = true;
        }

        for (int i = 0; i < toggleAnimators.Length; i++)
        {
            toggleAnimators[i].enabled = true;
        }

        for (int i = 0; i < toggleGameObjects.Length; i++)
        {
            toggleGameObjects[i].SetActive(true);
        }
    }
    void ToggleOff()
    {
        _toggledOn = false;

        for (int i = 0; i < toggleNests.Length; i++)
        {
            toggleNests[i].gameObject.SetActive(false);

            if (toggleNests[i].hatchable)
            {
                toggleNests[i].hatchable.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < toggleRenderers.Length; i++)
        {
            toggleRenderers[i].enabled = false;
        }

        for (int i = 0; i < toggleAnimators.Length; i++)
        {
            toggleAnimators[i].enabled = false;
        }

        for (int i = 0; i < toggleGameObjects.Length; i++)
        {
            toggleGameObjects[i].SetActive(false);
        }
    }
}
