// Kind of drill-cart track piece; Normal (the default) is an ordinary piece, Launcher throws the cart.
public enum TrackType
{
    Normal,
    Launcher
}
