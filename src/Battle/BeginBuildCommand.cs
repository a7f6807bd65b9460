using UnityEngine;
using Sisters;
using BattleModel;

namespace Battle
{
    /// <summary>
    /// The order to put up a building of the army's kind at a place. When the order is carried out
    /// (after the battle UI is up), a building of the initial placement stands at once; any other
    /// is a site that a worker, paid from the battle resources, walks to and builds.
    /// </summary>
    public class BeginBuildCommand : BasicCommand
    {
        private readonly int groupId;
        private readonly BattleBuildingType buildingType;
        private readonly Vector3 position;
        private readonly bool isInitialPlacement;

        public BeginBuildCommand(int aGroupId, BattleBuildingType aBuildingType, Vector3 aPosition, bool aInitialPlacement)
            : base(null)
        {
            groupId = aGroupId;
            buildingType = aBuildingType;
            position = aPosition;
            isInitialPlacement = aInitialPlacement;
        }

        public override void Execute()
        {
            // The buildings of the initial placement are those the army cannot build itself; a
            // kind of neither sort takes whichever of the kind there is.
            var army = BattleBattalionModel.Get(groupId).activeArmy;
            int masterId = -1;
            foreach (var pair in army.AvailableBattleBuildings)
            {
                if (pair.Value.BuildingType != buildingType)
                {
                    continue;
                }
                bool buildable = army.BuildableBuildings.Contains(pair.Key);
                if (masterId < 0 || buildable != isInitialPlacement)
                {
                    masterId = pair.Key;
                }
                if (buildable != isInitialPlacement)
                {
                    break;
                }
            }
            if (masterId < 0)
            {
                return;
            }

            BattleBuildingModel model;
            switch (buildingType)
            {
                case BattleBuildingType.garrison:
                    model = new BattleGarrisonModel(groupId, masterId, position);
                    break;
                case BattleBuildingType.watchtower:
                    model = new BattleWatchTowerModel(groupId, masterId, position, isInitialPlacement);
                    break;
                case BattleBuildingType.frontline:
                    model = new BattleFrontlineBaseModel(groupId, masterId, position, isInitialPlacement);
                    break;
                case BattleBuildingType.siege_workshop:
                    model = new BattleWorkshopModel(groupId, masterId, position, isInitialPlacement);
                    break;
                case BattleBuildingType.resource_building:
                    model = new BattleResourceBuildingModel(groupId, masterId, position, isInitialPlacement);
                    break;
                default:
                    return;
            }

            MilitaryCenter.Create(model);

            // マップ情報にオブジェクトを追加.
            BattleObjectMapInfo.AllMapAddBuilding(position, 8);

            if (model.IsInitialPlacement)
            {
                model.Build();
            }
            else
            {
                Worker.Create(new BattleWorkerModel(groupId, model));
            }
        }
    }
}
