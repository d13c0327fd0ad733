using UnityEngine;

// Something a stickman holds and uses on an InteractableObject: a drawn tool (ToolDrawing)
// or a carried prop (CarriedObject).
public interface ITool
{
    ToolType toolType { get; }
    EpicColor toolColor { get; }
    float toolPower { get; }
    float toolSpeed { get; }

    // Puts the tool in the given hand (parented to the hand's transform).
    void SetHand(Hand newHand, Transform handTransform);

    // Plays the tool's own swing/use animation.
    void PlayInteractAnimation();
}
