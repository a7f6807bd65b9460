/// <summary>
/// Puts an overlay (a loading screen and the like) over the screen at once.
/// </summary>
public class TransitionOverlay : Transition
{
    public TransitionOverlay() : base(0f)
    {
    }
}
