// Order forced: Off = 0 means "no track" for unset fields (SpeechTrigger skips Off); LevelManager.SetMusic loops
// (int)Town .. (int)End and plays Town + (page - 1) for level-select pages 1..9, so Town..End must be contiguous,
// Town first and End last, with at least 9 values. MusicController indexes its tracks by this value.
public enum MusicQueue
{
    Off = 0,
    Town,
    Calm,
    Combat,
    Special1,
    Special2,
    Boss,
    DLCHorrorPad,
    DLCTechnoBass,
    DLCXylo,
    DLCOrgan,
    DLCLowStrings,
    End
}
