/*
 * Declares two merge-cost lookups, one keyed by hero rarity and one by hero level, each returning
 * a single master object.
 */
namespace DataStorage
{
    public interface IDeckServiceMasterRepository
    {
        /// <summary>
        /// 指定したレア度ごとの合成必要資源を取得します
        /// マスタが存在しない場合はnullを返します
        /// </summary>
        Sisters.MergeCostMaster GetMergeCostMaster(int heroRarity);

        /// <summary>
        /// 指定したレベルにおける、合成/強化用の資源を求める．
        /// マスタが存在しない場合はnullを返します
        /// </summary>
        Sisters.MergeCostEnchantMaster GetMergeCostEnchantMaster(int heroLevel);
    }
}
