namespace Home
{
    /// <summary>A builder walking to and working at a building.</summary>
    public class WorkerObject : MoveObject
    {
    }
}
