/*
 * Declares secret box master lookups. The box masters themselves are read with a long time
 * argument, either all at once or one by id. Tickets, drop groups and drops are read by box id
 * alone. Drops come in a plain form and a Sort form, and heroes can be filtered from a box's drops
 * by rarity.
 */
using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// Only the two box-master methods take a time; every other method is keyed by secretBoxMId,
    /// with rarity added for the hero filter.
    /// </summary>
    public interface ISecretBoxMasterRepository
    {
        /// <summary>
        /// 秘密箱マスターを取得する。
        /// </summary>
        IEnumerable<Sisters.SecretBoxMaster> GetSecretBoxMasters(long time);

        /// <summary>
        /// 秘密箱マスターを取得する。
        /// </summary>
        Sisters.SecretBoxMaster GetSecretBoxMaster(long time, int secretBoxMId);

        /// <summary>
        /// 指定したIDの秘密箱に設定されているチケットのマスターを取得します。
        /// </summary>
        Sisters.SecretBoxTicketMaster GetSecretBoxTicketMaster(int secretBoxMId);

        /// <summary>
        /// 指定したIDの秘密箱のドロップグループマスターを取得します。
        /// </summary>
        IEnumerable<Sisters.SecretBoxDropGroupMaster> GetSecretBoxDropGroupMasters(int secretBoxMId);

        /// <summary>
        /// 指定したIDの秘密箱のドロップマスターを取得します。
        /// </summary>
        IEnumerable<Sisters.SecretBoxDropMaster> GetSecretBoxDropMasters(int secretBoxMId);

        /// <summary>
        /// 指定したIDの秘密箱のドロップマスターを表示順(DB格納順)で取得します。
        /// </summary>
        IEnumerable<Sisters.SecretBoxDropMaster> GetSecretBoxDropMastersSort(int secretBoxMId);

        /// <summary>
        /// 指定したIDの秘密箱のドロップ英雄マスターからレアリティの条件にあった英雄を取得します。
        /// </summary>
        IEnumerable<Sisters.HeroMaster> GetSecretBoxDropMasterHerosByRarity(int secretBoxMId, int rarity);
    }
}
