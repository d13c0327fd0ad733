// The hand a stickman holds a tool in. None first: CarriedObject treats an unset hand as "use the carrier's active hand".
public enum Hand
{
    None,
    Left,
    Right
}
