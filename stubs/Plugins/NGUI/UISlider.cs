// Stand-in for NGUI's UISlider (NGUI package): a progress bar the player can drag; keeps the progress bar's state.
public class UISlider : UIProgressBar
{
}
