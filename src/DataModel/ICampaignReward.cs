using Sisters;
// ReSharper disable once RedundantUsingDirective
using System.Collections.Generic;


namespace DataModel
{
    /// <summary>
    /// キャンペーンの報酬情報
    /// </summary>
    public interface ICampaignReward
    {
        /// <summary>
        /// 報酬のID
        /// </summary>
        int ID { get; }

        /// <summary>
        /// 報酬の種類
        /// </summary>
        GameElementType ElementType { get; }

        /// <summary>
        /// 報酬の数値
        /// </summary>
        int Amount { get; }

        /// <summary>
        /// 報酬の配付率
        /// </summary>
        int Rate { get; }

        /// <summary>
        /// 報酬画像のスプライト名
        /// </summary>
        string SpriteName { get; }

        /// <summary>
        /// Only the master that matches ElementType is expected to be set; the others are not tied
        /// to this reward type.
        /// </summary>
        AllianceEmblemMaster EmblemMaster { get; }

        ItemMaster ItemMaster { get; }

        HeroMaster HeroMaster { get; }

        PersonTitleMaster TitleMaster { get; }

        /// <summary>
        /// A reward can hold several shop pack sets.
        /// </summary>
        IList<ShopPackSetMaster> ShopPackSet { get; }

        BuildingMaster Building { get; }

        TechnologyMaster Technology { get; }
    }
}
