// Kind of a stickman's cutscene instruction (Stickman.ExecuteInstruction).
public enum StickmanCutsceneAction
{
    Walk,
    Action,
    Speech,
    ChangeDrawing
}
