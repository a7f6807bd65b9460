namespace DataModel
{
    /// <summary>
    /// Reinforcements that join a campaign battle.
    /// </summary>
    public class CampaignReinforcementEvent
    {
    }
}
