/*
 * Routes a drawing-type interaction to one of nine inspector-configured instruction slots and runs
 * it. Interact records the sender, picks the slot that matches the DrawingType, and runs that
 * slot's Execute only if the slot is enabled. Execute sets one Animator parameter on a target
 * hierarchy and then fires a list of EventDelegate callbacks. The bool result tells the caller
 * whether any slot handled the drawing. RequireComponent makes Unity add a Collider whenever this
 * component is added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
public class GenericInteractable : MonoBehaviour
{
    public InteractionInstruction Stickman;
    public InteractionInstruction Leaf;
    public InteractionInstruction Wire;
    public InteractionInstruction Egg;
    public InteractionInstruction Rain;
    public InteractionInstruction Ice;
    public InteractionInstruction Pickaxe;
    public InteractionInstruction Sword;
    public InteractionInstruction Key;

    /// <summary>
    /// Overwritten on every Interact call, even when no slot handles it, so it reflects the latest
    /// attempt; it is null when the caller passes no sender.
    /// </summary>
    public GameObject lastInteractionSender;

    /// <summary>
    /// Returns true only when the matching slot is enabled and has run; a disabled slot, or any
    /// DrawingType value without a case below, returns false.
    /// </summary>
    public bool Interact(DrawingType type, GameObject sender = null)
    {
        lastInteractionSender = sender;

        switch (type)
        {
            case DrawingType.Stickman:

                // Execute repeats this check internally, so this outer check is what decides the
                // return value.
                if (Stickman.enabled)
                {
                    Stickman.Execute(this); 
                    return true;
                }
                break;

            case DrawingType.Leaf:

                if (Leaf.enabled)
                {
                    Leaf.Execute(this);

                    return true;
                }
                break;
            case DrawingType.Wire:

                if (Wire.enabled)
                {
                    Wire.Execute(this);

                    return true;
                }
                break;
            case DrawingType.Egg:

                if (Egg.enabled)
                {
                    Egg.Execute(this);

                    return true;
                }
                break;
            case DrawingType.Rain:

                if (Rain.enabled)
                {
                    Rain.Execute(this);

                    return true;
                }
                break;
            case DrawingType.Ice:

                if (Ice.enabled)
                {
                    Ice.Execute(this);

                    return true;
                }
                break;
            case DrawingType.Pickaxe:

                if (Pickaxe.enabled)
                {
                    Pickaxe.Execute(this);

                    return true;
                }
                break;
            case DrawingType.Sword:

                if (Sword.enabled)
                {
                    Sword.Execute(this);

                    return true;
                }
                break;
            case DrawingType.Key:

                if (Key.enabled)
                {
                    Key.Execute(this);

                    return true;
                }
                break;
        }

        return false;
    }
}

/// <summary>
/// Serializable lets Unity show and save each slot as nested fields on the GenericInteractable
/// component.
/// </summary>
[Serializable]
public class InteractionInstruction
{
    public bool enabled;

    public AnimatorInstructionInfo animatorInfo;

    public List<EventDelegate> callMethods = new List<EventDelegate>();

    /// <summary>
    /// Chooses the animator root in this order: the explicit target, else the sender's own
    /// GameObject when a parameter name is set. If neither applies, the animation step is skipped
    /// and only the callbacks run.
    /// </summary>
    public void Execute(GenericInteractable sender)
    {
        if (enabled)
        {
            GameObject anim = animatorInfo.target;

            if (!anim && !string.IsNullOrEmpty(animatorInfo.animVarName))
            {
                anim = sender.gameObject;
            }

            if (anim)
            {
                // Searches the root and its descendants, so every Animator found there receives
                // the same parameter value.
                Animator[] anims = anim.GetComponentsInChildren<Animator>();

                foreach (Animator a in anims)
                {
                    if (a)
                    {
                        switch (animatorInfo.type)
                        {
                            case AnimatorCutsceneAction.Bool:
                                a.SetBool(animatorInfo.animVarName, animatorInfo.animBool);
                                break;
                            case AnimatorCutsceneAction.Float:
                                a.SetFloat(animatorInfo.animVarName, animatorInfo.animFloat);
                                break;
                            case AnimatorCutsceneAction.Int:
                                a.SetInteger(animatorInfo.animVarName, animatorInfo.animInt);
                                break;
                            // Trigger and any unlisted action type both fall through to
                            // SetTrigger.
                            case AnimatorCutsceneAction.Trigger:
                            default:
                                a.SetTrigger(animatorInfo.animVarName);
                                break;
                        }
                    }
                    else
                    {
                        Debug.Log("anim is null.");
                    }
                }
            }

            // Callbacks fire after the animator parameters are set, and only when the list holds
            // at least one entry.
            if (callMethods != null && callMethods.Count > 0)
            {
                EventDelegate.Execute(callMethods);
            }
        }
    }
}
