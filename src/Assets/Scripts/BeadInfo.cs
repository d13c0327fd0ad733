using System;

// One bookmark bead on a level-select page (LevelManager.currentBeads): which collectible it stands for
// and whether the player has it.
[Serializable]
public class BeadInfo
{
    public bool active;
    public CollectibleType type;
}
