// What a stickman is doing; None is the default of Stickman.currentAction before any action is set.
public enum StickmanAction
{
    None,
    Idle,
    Walking,
    Interacting,
    Chopping,
    Attacking,
    Unlocking
}
