namespace Home
{
    /// <summary>
    /// The embassy building of the town.
    /// </summary>
    public class EmbassyObject : BuildingObject
    {
    }
}
