/// <summary>
/// Puts an overlay over the screen over a short time.
/// </summary>
public class TransitionOverlayFade : Transition
{
    public TransitionOverlayFade() : base(0.3f)
    {
    }
}
