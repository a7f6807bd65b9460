using DataModel;
using Sisters;
using System.Collections.Generic;

namespace DataStorage
{
    /// <summary>
    /// Hero and soldier motions are keyed by unit id alone. Weapon and worker motions also take a
    /// civilization id, so the same weapon id can map to different MotionMasters. Worker lookup
    /// further splits on the isMan and hasHammer flags.
    /// </summary>
    public interface IMotionMasterRepository
    {
        /// <summary>
        /// 英雄IDからイベントが紐づいたモーションマスターを抽出する
        /// </summary>
        /// <returns>モーションマスター</returns>
        MotionMaster GetHeroMotionEvent(int hero_m_id);

        /// <summary>
        /// 兵士IDからイベントが紐づいたモーションマスターを抽出する
        /// </summary>
        /// <returns>モーションマスター</returns>
        MotionMaster GetSoldierMotionEvent(int battle_soldier_m_id);

        /// <summary>
        /// 攻城兵器IDと文明IDからイベントが紐づいたモーションマスターを抽出する
        /// </summary>
        /// <returns>モーションマスター</returns>
        MotionMaster GetWeaponMotionEvent(int battle_weapon_siege_m_id, int civilization_m_id);

        /// <summary>
        /// 文明、性別、ツルハシ持ちフラグからイベントが紐づいたモーションマスターを抽出する
        /// </summary>
        /// <returns>モーションマスター</returns>
        MotionMaster GetWorkerMotionEvent(int civilization_m_id, bool isMan, bool hasHammer);

        /// <summary>
        /// モーションマスターのリレーション情報をパースした情報を返す
        /// 内城でモーション情報を作る時は、このメソッドで良い
        /// </summary>
        /// <param name="master">モーションマスター</param>
        /// <returns></returns>
        IList<IMotionStateData> GetDataFromRelation(MotionMaster master);

        /// <summary>
        /// バトルで用いるモーションマスターのリレーション情報をパースした情報を返す
        /// モーションのストップフレームがパースされている。
        /// 順不同のリストが返却される。
        /// </summary>
        /// <param name="master"></param>
        IList<IMotionStateEventData> GetDataFromEventRelation(MotionStateMaster master);
    }
}
