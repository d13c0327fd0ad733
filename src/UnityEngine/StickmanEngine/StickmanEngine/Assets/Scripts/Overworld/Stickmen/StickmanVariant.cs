// Mood drawing of a stickman; Default (the default of NPC.defaultVariant) is the plain drawing.
// NPC builds resource names "NPC" + type + variant.ToString().
public enum StickmanVariant
{
    Default,
    Happy,
    Sad,
    Scared,
    Angry
}
