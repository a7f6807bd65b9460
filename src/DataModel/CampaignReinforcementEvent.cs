namespace DataModel
{
    /// <summary>
    /// Reinforcements that join a campaign battle.
    /// </summary>
    public class CampaignReinforcementEvent
    {
        /// <summary>Seconds into the battle when the reinforcement is sent.</summary>
        public int TimeSec { get; set; }

        /// <summary>Slot of the reinforcement army whose hero is sent.</summary>
        public int OrderId { get; set; }
    }
}
