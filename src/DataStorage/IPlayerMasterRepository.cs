using Sisters;

namespace DataStorage
{
    /// <summary>
    /// Title and level lookups are keyed by int. The device lookup is keyed by the device name
    /// string.
    /// </summary>
    public interface IPlayerMasterRepository
    {
        /// <summary>
        /// プレイヤータイトルマスターの取得
        /// </summary>
        /// <param name="title_m_id">プレイヤータイトルマスターID</param>
        /// <returns>プレイヤータイトルマスター</returns>
        PersonTitleMaster GetPersonTitleMaster(int title_m_id);

        /// <summary>
        /// プレイヤーレベルマスターの取得
        /// </summary>
        /// <param name="level">レベル</param>
        /// <returns>プレイヤーレベルマスター</returns>       
        PersonLevelMaster GetPersonLevelMaster(int level);

        /// <summary>
        /// 高階調表示が無効なデバイスかどうかを取得します。
        /// </summary>
        /// <returns>デバイスマスターが存在しなければnull</returns>
        HighQualityModeDeviceMaster GetHighQualityModeDeviceMaster(string device_name);
    }
}
