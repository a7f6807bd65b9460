using Sisters;
using UnityEngine;


namespace DataModel
{
    /// <summary>
    /// テーマキャンペーン世界地図の情報.
    /// </summary>
    public interface ICampaignWorldMapInfo
    {
        /// <summary>
        /// 世界地図の横位置.
        /// </summary>
        float MapX { get; }

        /// <summary>
        /// 世界地図の縦位置.
        /// </summary>
        float MapY { get; }

        /// <summary>
        /// 世界地図か、攻略地図か。.
        /// </summary>
        WorldMapGraphicType MapType { get; }

        /// <summary>
        /// アセットパス.
        /// </summary>
        string AssetPath { get; }
    }
}
