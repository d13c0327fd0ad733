using UnityEngine;

// If a stickman happens to be passing by while the emotion is triggered
// they will insta shift into that emotion...
public class NPCMoodProximity : MonoBehaviour
{
    public StickmanVariant mood;
    public bool persistent;
    private bool[] _stickmanActive;

    void Start ()
    {
        // NPCs start at 1 in the CutsceneController
        _stickmanActive = new bool[7];
    }

    private void OnTriggerEnter(Collider other) {
        if (enabled && _stickmanActive != null) {
            int num = GetNumberFromTag(other.tag);
            if (num == 0 || _stickmanActive[num]) return; // Skip if player or active
            NPC npc = other.GetComponent<NPC>();
            if (npc) {
                _stickmanActive[num] = true;
                // Passing false changes only currentVariant, so the NPC's default mood is kept for
                // the reset on exit.
                npc.SetStickman(mood, false);
            }
        }
    }

    // Slower shifting if persistent
    private void OnTriggerStay(Collider other) {
        // This re-runs the entry check on every physics step while the collider is inside. It
        // returns early for an NPC already flagged.
        if (enabled && persistent)
            OnTriggerEnter(other);
    }

    private void OnTriggerExit(Collider other) {
        if (enabled && _stickmanActive != null) {
            int num = GetNumberFromTag(other.tag);
            if (num == 0 || !_stickmanActive[num]) return; // Skip if player or not active
            NPC npc = other.GetComponent<NPC>();
            // Only reset if it's the same variant as the one we set
            if (npc && npc.currentVariant == mood) {
                _stickmanActive[num] = false;
                npc.SetVariantToDefault();
            }
        }
    }

    // Abomination of a lookup, but necessary because
    // we only have access to the collided collider's
    // tag, not type here
    // This means we can't have two stickmen of the same type
    // in the mood box
    private int GetNumberFromTag(string stickmanString)
    {
        // These IDs double as cutsceneActors indices in ResetAllStickmen, so they must match the
        // (int)stickmanType value that NPC.Start registers.
        int StickmanID = 0;

        switch (stickmanString)
        {
            case "Miner":
                StickmanID = 2;
                break;
            case "Fisherman":
                StickmanID = 6;
                break;
            case "Chef":
                StickmanID = 5;
                break;
            case "Scientist":
                StickmanID = 4;
                break;
            case "Farmer":
                StickmanID = 3;
                break;
        }

        return StickmanID;
    }

    // This should only ever be called when this
    // object is destroyed (in a cutscene)
    void OnDisable()
    {
        ResetAllStickmen();
    }

    // Editor triggered function
    public void ResetAllStickmen () {
        Debug.Log("Resetting all stickmen");
        for (int i = 0; i < _stickmanActive.Length; i++) {
            if (_stickmanActive[i]) {
                NPC n = CutsceneController.instance.cutsceneActors[i] as NPC;
                if (n && n.currentVariant == mood) {
                    _stickmanActive[i] = false;
                    n.SetVariantToDefault();
                    Debug.Log("Reset " + n.stickmanType + " to " + n.defaultVariant);
                }
            }
        }
    }
}
