// Order forced by two users. QualityManager: Auto is its lowest value (left button while > Auto) and Auto < Low < Med < High.
// UISettings: steps with ++/-- between VeryLow (lowest) and Ultra (highest), labels via Localization.Get(ToString()).
// Auto = 0 so a fresh save (default value, saved as int) lets QualityManager pick the quality from the frame rate;
// UISettings can leave Auto for VeryLow..Ultra.
public enum GraphicsLevel
{
    Auto,
    VeryLow,
    Low,
    Med,
    High,
    Ultra
}
