/*
 * The NPC side of handing a tool between the player and this NPC. Interact is ignored while the
 * parent NPC's default variant is Scared. OnInteraction makes the player the giver when the player
 * holds a tool, and otherwise the NPC. It assigns each one the hand facing the other based on x
 * position. The tool then moves from giver to receiver only when the receiver's hand is empty.
 */
using UnityEngine;

public class InteractableNPC : InteractableObject
{
    private NPC _parent;
    private SpeechBubbleAnimation _currentSpeech;
    private SpeechBubble _currentSpeechBubble;

    public bool equipTogglesWalk;

    public override void Start()
    {
        base.Start();
        // The parent NPC is looked up the hierarchy; Interact dereferences it, so it has to exist.
        _parent = transform.GetComponentInParent<NPC>();
    }

    private Vector3 targetVectorNormal;
    private Vector3 _vectorToTarget;

    public override void Interact(ToolType tool = ToolType.None, float power = 0, EpicColor color = EpicColor.None, Stickman actor = null)
    {
        if (_parent.defaultVariant == StickmanVariant.Scared)
        {
            return;
        }

        base.Interact(tool, power, color, actor);
    }

    public override void OnInteraction()
    {
        Stickman first, second;

        // A player holding a tool is always the giver, even when the NPC also holds one; in that
        // case nothing is transferred.
        if (Player.instance.activeTool != null)
        {
            first = Player.instance;
            second = _parent;
        }
        else
        {
            first = _parent;
            second = Player.instance;
        }

        // With the giver at x = 1 and the receiver at x = 3, the giver uses the right hand and the
        // receiver the left.
        if (first.transform.position.x < second.transform.position.x)
        {
            first.activeHand = Hand.Right;
            second.activeHand = Hand.Left;
        }
        else
        {
            first.activeHand = Hand.Left;
            second.activeHand = Hand.Right;
        }

        // When the giver holds no tool, nothing changes beyond the hand assignment.
        if (first.activeTool != null)
        {
            ITool tempTool = first.activeTool;

            if (second.activeTool == null)
            {
                // Unequipping before equipping keeps the same tool from being held by both at
                // once.
                first.Unequip(false);
                second.Equip(tempTool, false);
            }
        }
    }
}
