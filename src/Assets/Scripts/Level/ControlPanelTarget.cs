// Names forced: PuzzleControllerLevel3Bottom fires the control panel's Animator trigger currentTarget.ToString();
// None first because an unset currentTarget means the friend has no control to reach.
public enum ControlPanelTarget
{
    None,
    Lever1,
    Button,
    Lever2
}
