using Sisters;
using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// There are three separate keys. A tutorial id gives its sequence steps, a battle tutorial id
    /// gives one master, and an easy tutorial category gives a set. Tutorial ids also appear as
    /// constants on IConstantMasterRepository.
    /// </summary>
    public interface ITutorialMasterRepository
    {
        /// <summary>
        /// チュートリアルのマスターを取得する。
        /// </summary>
        /// <param name="tutorialId">チュートリアルID</param>
        /// <returns>チュートリアルシーケンスのマスター</returns>
        IEnumerable<TutorialSequenceMaster> GetTutorialSequenceMaster(int tutorialId);

        /// <summary>
        /// 指定したIDのバトルチュートリアルのマスターデータを取得する
        /// </summary>
        /// <param name="battleTutorialId">バトルチュートリアルID</param>
        /// <returns>バトルチュートリアルマスター</returns>
        BattleTutorialMaster GetBattleTutorialMaster(int battleTutorialId);

        /// <summary>
        /// 指定したカテゴリの簡易チュートリアルのマスターデータを取得する
        /// </summary>
        /// <param name="category">簡易チュートリアルのカテゴリ</param>
        /// <returns>簡易チュートリアルマスター</returns>
        IEnumerable<EasyTutorialMaster> GetEasyTutorialMaster(EasyTutorialCategory category);
    }
}
