/*
 * Declares read access to objective masters and their side tables: reward packs, group unlock
 * requirements, guides and guide sequences. Single lookups take an objective id, title id, group
 * or required id and return one master. List lookups return an IEnumerable, so several rows can
 * come back for one reward pack id, one required id or one objective id in the guide sequence
 * case.
 */
using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// Both group-unlock methods return the same master type, one looked up by group and the other
    /// by required id; the required-id form can return several rows.
    /// </summary>
    public interface IObjectiveMasterRepository
    {
        
        /// <summary>
        /// 指定されたIDのマスターをキーで探して取得する。:
        /// </summary>
        Sisters.ObjectiveMaster GetObjectiveMaster(int objective_id);

        /// <summary>
        /// 指定された称号IDに適したマスターをキーで探して取得する。:
        /// </summary>
        Sisters.ObjectiveMaster GetObjectiveMasterByTitle(int title_id);

        /// <summary>
        /// リストを取得
        /// </summary>
        IEnumerable<Sisters.ObjectiveMaster> GetObjectiveMasterList();

        /// <summary>
        /// 報酬のマスターデータ
        /// </summary>
        IEnumerable<Sisters.ObjectiveRewardPackMaster> GetObjectiveRewardPackMaster(int reward_pack_id);
        
        /// <summary>
        /// 開放要件のマスターデータ
        /// </summary>
        Sisters.ObjectiveGroupUnlockMaster GetObjectiveGroupUnlockMaster(Sisters.ObjectiveGroup group);

        /// <summary>
        /// 指定されたグループのマスターをキーで探して取得する。:
        /// </summary>
        IEnumerable<Sisters.ObjectiveGroupUnlockMaster> GetObjectiveGroupUnlockMasterByRequiredId(int requiredId);

        /// <summary>
        /// 案内のマスターをキーで探して取得する。:
        /// </summary>
        Sisters.ObjectiveGuideMaster GetObjectiveGuideMaster(int objective_m_id);

        /// <summary>
        /// 案内順のマスターをキーで探して取得する。:
        /// </summary>
        IEnumerable<Sisters.ObjectiveGuideSequenceMaster> GetObjectiveGuideSequenceMaster(int objective_m_id);

        /// <summary>
        /// 指定された条件のマスターをキーで探して取得する。:
        /// </summary>
        Sisters.ObjectiveGuideMaster GetObjectiveGuideMasterByRequiredId(int requiredId);

        /// <summary>
        /// 案内のリストを取得
        /// </summary>
        IEnumerable<Sisters.ObjectiveGuideMaster> GetObjectiveGuideMasterList();

    }
}
