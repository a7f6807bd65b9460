/*
 * Fills a player level-up parameter with a level pair and ten building unlock entries, all
 * pointing to the same asset bundle, atlas and sprite.
 */
using System.Collections.Generic;

namespace LevelUp
{
    /// <summary>
    /// PlayerLevelUpTest用に使う簡易ダミークラス
    /// </summary>
    public class PlayerLevelUpParamDummy : PlayerLevelUpParam
    {
        /// <summary> asset bundle 名 </summary>
        private const string AssetBundleName = "ui-civilization-common.unity3d";

        /// <summary> atlas 名 </summary>
        private const string AtlasName = "buildings-common";

        /// <summary> sprite 名 </summary>
        private const string SpriteName = "building-mill-lv1";

        public PlayerLevelUpParamDummy()
        {
            Level = new IntPair(1, 2);

            BuildingItems = new List<BuildingItemData>();

            // 解禁「リスト」確認するために量増やしました
            for (var i = 0; i < 10; ++i)
            {
                // The first two arguments are i and i + 1, giving pairs (0, 1) through (9, 10);
                // these are the only values that differ between the ten items.
                var dummy = new BuildingItemData(i, i + 1,
                                                 AssetBundleName,
                                                 AtlasName,
                                                 SpriteName);
                BuildingItems.Add(dummy);
            }
        }
    }
}
