// What a camera cutscene looks at: the player/a fixed position, or a followed object.
public enum CinematicTarget
{
    Player,
    Object
}
