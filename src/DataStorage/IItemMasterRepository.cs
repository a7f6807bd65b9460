using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// Reward reason masters are also served here. They are keyed by their own id, which is
    /// separate from the item m_id.
    /// </summary>
    public interface IItemMasterRepository
    {
        /// <summary>
        /// 指定したIDのアイテムマスタを取得する.
        /// </summary>
        /// <param name="m_id">The m identifier.</param>
        /// <returns>アイテムマスタ</returns>
        Sisters.ItemMaster GetItemMaster(int m_id);

        /// <summary>
        /// マージ・強化アイテムのマスタを全件返す．
        /// </summary>
        IEnumerable<Sisters.ItemMaster> GetAllMergeEnchantItemMasters();

        /// <summary>
        /// 報酬理由マスタを取得する
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Sisters.RewardReasonMaster GetRewardReasonMaster(int id);
    }
}
