// Kind of voice clip a stickman plays (Stickman.PlayVoice).
public enum StickmanVoice
{
    Greet,
    Monologue,
    Panic,
    Alert,
    Celebrate,
    Interject,
    Angry,
    Hurt,
    Death
}
