// What a cutscene or interactable instruction does to its target's Animator (AnimatorInstructionInfo.type).
// Trigger first: GenericInteractable and CutsceneController fall back to SetTrigger for anything unset.
public enum AnimatorCutsceneAction
{
    Trigger,
    Bool,
    Float,
    Int,
    Clip
}
