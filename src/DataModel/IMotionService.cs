/*
 * Looks up motion event data by owner: hero, battle soldier, siege weapon per civilization, or
 * worker per civilization. GetCivilization lists the civilization masters.
 */
using Sisters;
using System.Collections.Generic;

namespace DataModel
{
    public interface IMotionService
    {
        IMotionData GetHeroMotionEventData(int hero_m_id);
        IMotionData GetSoldierMotionEventData(int battle_soldier_m_id);
        IMotionData GetWeaponMotionEventData(int battle_weapon_siege_m_id, int civilization_m_id);
        /// <summary>
        /// When omitted, is_man defaults to true and has_hammer to false.
        /// </summary>
        IMotionData GetWorkerMotionEventData(int civilization_m_id, bool is_man = true, bool has_hammer = false);

        IEnumerable<CivilizationMaster> GetCivilization();
    }
}
