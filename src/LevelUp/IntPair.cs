namespace LevelUp
{
    /// <summary>A value before and after a change, such as a level.</summary>
    public class IntPair
    {
        public IntPair(int before, int after)
        {
            Before = before;
            After = after;
        }

        public int Before { get; private set; }

        public int After { get; private set; }
    }
}
