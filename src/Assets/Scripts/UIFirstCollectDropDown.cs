/*
 * A one-time tip that appears the first time a kind of collectible is picked up.
 */
using UnityEngine;

public class UIFirstCollectDropDown : UIDropDown
{
    public CollectibleType type;
    /// <summary>
    /// The object is destroyed in DLC, or when any collectible of this type is already in the save.
    /// Otherwise it registers itself as GameScreen's matching first-popup and runs the base Awake,
    /// which hides it until shown. Each return after Destroy skips registration and base.Awake for
    /// a removed object. A type not listed in the switch goes straight to base.Awake.
    /// </summary>
    protected override void Awake()
    {
        if (DLCManager.instance.isDLC)
        {
            Destroy(gameObject);
            return;
        }
        switch (type)
        {
            case CollectibleType.ColorBuddy:
                if(SaveGameManager.instance.saveData.collectedColorBuddies.Count > 0)
                {
                    Destroy(gameObject);
                    return;
                }
                GameScreen.instance.firstColorPopup = this;
                break;
            case CollectibleType.HeartPiece:
                if (SaveGameManager.instance.saveData.collectedHeartCrystals.Count > 0)
                {
                    Destroy(gameObject);
                    return;
                }
                GameScreen.instance.firstHeartPopup = this;
                break;
            case CollectibleType.Pencil:
                if (SaveGameManager.instance.saveData.collectedPencils.Count > 0)
                {
                    Destroy(gameObject);
                    return;
                }
                GameScreen.instance.firstPencilPopup = this;
                break;
            case CollectibleType.PuzzlePiece:
                if (SaveGameManager.instance.saveData.collectedPuzzlePieces.Count > 0)
                {
                    Destroy(gameObject);
                    return;
                }
                GameScreen.instance.firstPuzzlePopup = this;
                break;
        }
        base.Awake();
    }
}
