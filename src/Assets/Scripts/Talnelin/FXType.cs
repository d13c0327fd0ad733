// Order forced: FXManager indexes its _fx array with (int)fxType in the order alert, bite, claw, hit, slash,
// and the "showfx" message sends the type as an int.
public enum FXType
{
    Alert = 0,
    Bite = 1,
    Claw = 2,
    Hit = 3,
    Slash = 4
}
