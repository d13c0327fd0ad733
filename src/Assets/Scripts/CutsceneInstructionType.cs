// Which part of the scene a CutsceneInstruction drives (CutsceneController.ExecuteInstruction).
// None first: an instruction left unset only calls its methods, music and messages.
public enum CutsceneInstructionType
{
    None,
    Camera,
    Animator,
    Stickman
}
