// Kind of liquid patch; picks the patch's shaders (Liquids.CacheShaders).
public enum LiquidType
{
    Water,
    Lava,
    Ink,
    Combined
}
