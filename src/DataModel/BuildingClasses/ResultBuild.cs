namespace DataModel.BuildingClasses
{
    /// <summary>
    /// The outcome of a build order.
    /// </summary>
    public class ResultBuild
    {
    }
}
