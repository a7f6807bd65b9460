/// <summary>
/// Tween mode for scroll view items: off, forward or reverse.
/// </summary>
public enum ScrollViewItemTweenEnum
{
  Off,
  Forward,
  Reverse
}
