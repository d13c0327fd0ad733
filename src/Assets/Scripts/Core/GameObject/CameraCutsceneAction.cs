// What a camera instruction does (MainCamera.ExecuteInstruction).
public enum CameraCutsceneAction
{
    Start,
    Update,
    End,
    Shake
}
