namespace Battle
{
    /// <summary>
    /// The view of a watchtower; its AI starts once the tower is complete.
    /// </summary>
    public class WatchTower : MilitaryCenter
    {
    }
}
