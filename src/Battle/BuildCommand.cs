using BattleModel;

namespace Battle
{
    /// <summary>The order that starts putting up the building a worker has reached.</summary>
    public class BuildCommand : BasicCommand
    {
        private readonly string buildingModelKey;

        public BuildCommand(string buildingModelKey)
            : base(null)
        {
            this.buildingModelKey = buildingModelKey;
        }

        public override void Execute()
        {
            var building = BattleBasicModel.Get(buildingModelKey) as BattleBuildingModel;
            if (building != null)
            {
                building.Build();
            }
        }
    }
}
