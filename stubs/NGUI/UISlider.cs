// Part of the NGUI replacement (stubs/NGUI): a slider, a progress bar that the player drags.
public class UISlider : UIProgressBar
{
}
