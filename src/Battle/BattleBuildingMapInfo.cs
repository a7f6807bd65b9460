namespace Battle
{
    using BattleModel;
    using Sisters;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// One side's danger map for the AI's building placement: a BattleBuildingAreaMapInfo for each
    /// 10-unit cell of the battle map, refreshed once a second.
    /// </summary>
    public class BattleBuildingMapInfo
    {
        private const float CellSize = 10f;
        private const float UpdateInterval = 1f;
        // Half size of the square a building takes, as the build area checks it.
        private const int BuildingSize = 8;

        private static readonly Dictionary<int, BattleBuildingMapInfo> infos = new Dictionary<int, BattleBuildingMapInfo>();
        private static float elapsedSinceUpdate;

        private readonly int groupId;
        private readonly List<BattleBuildingAreaMapInfo> areas = new List<BattleBuildingAreaMapInfo>();

        public BattleBuildingMapInfo(int groupId)
        {
            this.groupId = groupId;
            int width = (int)(DataModel.BattleCondition.MapWidth / CellSize);
            int height = (int)(DataModel.BattleCondition.MapHeight / CellSize);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    this.areas.Add(new BattleBuildingAreaMapInfo(groupId, x, y));
                }
            }
            infos[groupId] = this;
        }

        /// <summary>Forgets the maps of the last battle; each side then makes its own.</summary>
        public static void Initialize()
        {
            infos.Clear();
            elapsedSinceUpdate = 0f;
        }

        public static BattleBuildingMapInfo Get(int groupId)
        {
            BattleBuildingMapInfo info;
            infos.TryGetValue(groupId, out info);
            return info;
        }

        public static void Update(float elapsedTime)
        {
            elapsedSinceUpdate += elapsedTime;
            if (elapsedSinceUpdate < UpdateInterval)
            {
                return;
            }
            elapsedSinceUpdate = 0f;

            foreach (var info in infos.Values)
            {
                info.areas.ForEach(area => area.Update());
            }
        }

        /// <summary>
        /// Picks a building type by the given percents, then the free cell whose danger is in the
        /// filter that lies nearest to (or farthest from) the garrison of garrisonGroupId, and begins
        /// building there. False when no type was drawn, the side cannot build it or no cell fits.
        /// </summary>
        public bool Execute(List<BattleConst.BuildingDangerType> dangerFilter, int garrisonGroupId, bool near,
            float frontlinePercent, float watchtowerPercent, float siegeWorkshopPercent, float resourceBuildingPercent)
        {
            BattleBuildingType buildingType;
            if (!ChooseBuildingType(frontlinePercent, watchtowerPercent, siegeWorkshopPercent, resourceBuildingPercent, out buildingType))
            {
                return false;
            }

            BattleBattalionModel battalion = BattleBattalionModel.Get(this.groupId);
            if (battalion == null || !battalion.CanBuildBuilding(buildingType))
            {
                return false;
            }

            BattleBuildingModel garrison = BattleBuildingModel.BuildingModels.Find(building =>
                building.IsSameGroup(garrisonGroupId) && building.BuildingParameter.buildingType == BattleBuildingType.garrison);
            if (garrison == null)
            {
                return false;
            }

            BattleObjectMapInfo objectMap = BattleObjectMapInfo.Get(this.groupId);
            bool found = false;
            Vector3 best = Vector3.zero;
            float bestDistance = 0f;
            foreach (var area in this.areas)
            {
                if (dangerFilter != null && !dangerFilter.Contains(area.DangerType))
                {
                    continue;
                }

                Vector3 position = new Vector3(area.X * CellSize, 0f, area.Y * CellSize);
                if (objectMap != null && (objectMap.CheckBuilding(position, BuildingSize) || objectMap.CheckInviolability(position, BuildingSize)))
                {
                    continue;
                }

                float distance = (position - new Vector3(garrison.Position.x, 0f, garrison.Position.z)).sqrMagnitude;
                if (!found || (near ? distance < bestDistance : distance > bestDistance))
                {
                    found = true;
                    best = position;
                    bestDistance = distance;
                }
            }

            if (!found)
            {
                return false;
            }

            new BeginBuildCommand(this.groupId, buildingType, best, false);
            return true;
        }

        /// <summary>
        /// One draw over 0-100 against the four percents in turn; what is left over builds nothing.
        /// </summary>
        private static bool ChooseBuildingType(float frontline, float watchtower, float siegeWorkshop, float resourceBuilding, out BattleBuildingType buildingType)
        {
            float draw = Random.Range(0f, 100f);
            float[] percents = { frontline, watchtower, siegeWorkshop, resourceBuilding };
            BattleBuildingType[] types = { BattleBuildingType.frontline, BattleBuildingType.watchtower, BattleBuildingType.siege_workshop, BattleBuildingType.resource_building };
            for (int i = 0; i < percents.Length; i++)
            {
                if (draw < percents[i])
                {
                    buildingType = types[i];
                    return true;
                }
                draw -= percents[i];
            }
            buildingType = BattleBuildingType.frontline;
            return false;
        }
    }
}
