// Power carried by a wire or wireable; None (the default) means not powered yet.
public enum PowerType
{
    None,
    Blue,
    Red,
    Green,
    Yellow,
    Orange,
    Any
}
