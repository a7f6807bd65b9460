/*
 * Gathers what the player level-up screen lists. For each building class the city offers, it reads
 * the build limit at the old level and at the new one, and keeps only the buildings whose limit
 * rose. Each kept building carries its asset bundle, atlas and sprite for the current
 * civilization's age and ID.
 */
using System.Collections.Generic;
using DataModel;

namespace LevelUp
{
    /// <summary>A building whose build limit a level-up raised, and its picture.</summary>
    public class BuildingItemData
    {
        public BuildingItemData(int beforeLimit, int afterLimit, string assetBundleName, string atlasName, string spriteName)
        {
            Limit = new IntPair(beforeLimit, afterLimit);
            AssetBundleName = assetBundleName;
            AtlasName = atlasName;
            SpriteName = spriteName;
        }

        public IntPair Limit { get; private set; }

        public string AssetBundleName { get; private set; }

        public string AtlasName { get; private set; }

        public string SpriteName { get; private set; }
    }

    /// <summary>What the player level-up screen shows: the levels, and the buildings that may now be built more often.</summary>
    public class PlayerLevelUpParam
    {
        public IntPair Level { get; protected set; }

        public List<BuildingItemData> BuildingItems { get; protected set; }

        public static PlayerLevelUpParam Of(BattleResults results)
        {
            return Of(results.PersonResults.BeforeLevel, results.PersonResults.AfterLevel);
        }

        public static PlayerLevelUpParam Of(int before, int after)
        {
            var levelUpService = Model.Instance.D.LevelUpService;
            var civilization = Model.Instance.D.City.PlayerCivilization.CurrentCivilization;
            var items = new List<BuildingItemData>();
            foreach (var building in Model.Instance.D.City.GetAvailableBuildingClassData())
            {
                int id = building.BuildingClassID;
                int beforeLimit = levelUpService.GetBuildLimit(id, before);
                int afterLimit = levelUpService.GetBuildLimit(id, after);
                // Equal or lower limits are dropped: limits 2 and 2 give no item, 2 and 3 give
                // one.
                if (afterLimit <= beforeLimit)
                {
                    continue;
                }
                // A negative before limit is shown as 0, so with before -1 and after 1 the item
                // reads 0 to 1.
                items.Add(new BuildingItemData(beforeLimit < 0 ? 0 : beforeLimit, afterLimit,
                    DMUtility.GetBuildingAssetBundleName(id, civilization.Age, civilization.CivilizationID),
                    DMUtility.GetBuildingAtlasName(id, civilization.Age, civilization.CivilizationID),
                    DMUtility.GetBuildingGraphic(id, civilization.Age, civilization.CivilizationID)));
            }
            // The list may be empty when no limit rose.
            return new PlayerLevelUpParam
            {
                Level = new IntPair(before, after),
                BuildingItems = items,
            };
        }
    }
}
