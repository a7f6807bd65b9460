// Stand-in for the UI toolkit: a progress bar that the player sets by dragging its thumb.
public class UISlider : UIProgressBar
{
}
