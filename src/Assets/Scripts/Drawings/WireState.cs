// State of a drawn wire after its connections are tested (WireDrawing).
public enum WireState
{
    Stable,
    NoPower,
    NoInputs,
    Crossed
}
