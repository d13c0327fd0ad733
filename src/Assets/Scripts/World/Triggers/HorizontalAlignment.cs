// Where a speech bubble sits relative to its speaker (SpeechBubble.bubbleAlignment).
public enum HorizontalAlignment
{
    Center,
    Left,
    Right
}
