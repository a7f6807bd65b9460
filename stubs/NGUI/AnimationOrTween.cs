// Stand-in for the UI toolkit: the directions a tween can be played in.
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }
}
