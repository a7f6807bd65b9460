namespace Home
{
    /// <summary>
    /// An object that stands on ground not yet opened to the town; removing it widens the town.
    /// </summary>
    public class ExpandObject : BuildingObject
    {
    }
}
