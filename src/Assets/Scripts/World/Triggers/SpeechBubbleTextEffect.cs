// Effect applied to a speech bubble's text; None (the default of an unset field) means no effect.
public enum SpeechBubbleTextEffect
{
    None,
    Shake
}
