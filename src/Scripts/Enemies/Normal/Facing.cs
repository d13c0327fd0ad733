// Which way a creature faces.
public enum Facing
{
    Left,
    Right
}
