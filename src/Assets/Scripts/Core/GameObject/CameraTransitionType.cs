// How MainCamera moves towards its target each frame.
public enum CameraTransitionType
{
    Decelerating,
    Smooth,
    Accelerating,
    Instant
}
