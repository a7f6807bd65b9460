using Sisters;
using System.Collections.Generic;

namespace DataStorage
{
    public interface IUnitMasterRepository
    {
        /// <summary>
        /// 英雄マスターの取得
        /// </summary>
        /// <param name="hero_m_id">英雄IDマスターID</param>
        /// <returns>英雄マスター</returns>
        HeroMaster GetHeroMaster(int hero_m_id);

        /// <summary>
        /// マスターに存在する英雄の全件を取得する。
        /// </summary>
        /// <returns>英雄マスターのリスト</returns>
        List<HeroMaster> GetHeroMasters();

        /// <summary>
        /// マスター上、最高レアリティの英雄の（番兵）を取得する
        /// </summary>
        int MaxRarityDefined { get; }


        /// <summary>
        /// 英雄レベルマスターの取得
        /// </summary>
        /// <param name="hero_m_id">英雄IDマスターID</param>
        /// <param name="level">英雄レベル</param>
        /// <returns>英雄レベルマスター</returns>
        HeroLevelMaster GetHeroLevelMaster(int hero_m_id, int level);

        /// <summary>
        /// 文明毎の初期英雄マスターの取得
        /// </summary>
        /// <param name="type">文明種別</param>
        /// <returns>初期英雄マスター</returns>
        IEnumerable<InitialHeroesMaster> GetInitialHeroesMaster(CivilizationType type);

        /// <summary>
        /// レベル上限マスターの取得
        /// </summary>
        /// <param name="rarity">英雄のレアリティ</param>
        /// <param name="capUps">レベル上限アップ回数    </param>
        /// <returns>英雄レベル上限マスター</returns>
        HeroLevelCapMaster GetHeroLevelCapMaster(int rarity, int capUps);

        /// <summary>
        /// 英雄のレアリティ毎の、最高レベル上限アップ数
        /// </summary>
        /// <param name="rarity">英雄レアリティ</param>
        /// <returns>最高レベル上限アップ数</returns>
        int GetHeroMaxLevelCapCount(int rarity);

        /// <summary>
        /// 英雄のスキルのマスターを取得する
        /// </summary>
        /// <param name="id">英雄マスターID</param>
        /// <returns>スキルマスター</returns>
        HeroSkillMaster GetSkillMaster(int id);

        /// <summary>
        /// 英雄スキルの効果先マスターを取得する
        /// </summary>
        /// <returns>スキルの効果先のマスター</returns>
        IEnumerable<HeroSkillTargetMaster> GetSkillTargetMaster();

        /// <summary>
        /// 英雄スキルのステータス変化のマスターを取得する
        /// </summary>
        /// <param name="skill_add_status">スキル追加ステータスマスターID</param>
        /// <returns>スキルステータス変化のマスター</returns>
        SkillStateChangeMaster GetSkillStateChangeMaster(int skill_add_status);

        /// <summary>
        /// 兵士のマスターを取得
        /// </summary>
        /// <param name="battle_soldier_m_id">兵士マスターID</param>
        /// <returns>兵士マスター</returns>
        BattleSoldierMaster GetBattleSoldierMaster(int battle_soldier_m_id);

        /// <summary>
        /// 技術IDから兵士のマスターを取得
        /// </summary>
        /// <param name="technology_m_id">技術マスターID</param>
        /// <returns>兵士マスター</returns>
        BattleSoldierMaster GetBattleSoldierMasterByTechnology(int technology_m_id);

        /// <summary>
        /// 兵士カテゴリマスターを取得
        /// </summary>
        /// <param name="type">兵士タイプ</param>
        /// <returns>兵士カテゴリマスター</returns>
        BattleSoldierCategoryMaster GetBattleSoldierCategoryMaster(SoldierType type);

        /// <summary>
        /// 兵士グラフィックマスターを取得(文明による見た目が違うために必要なデータ)
        /// </summary>
        /// <param name="battle_soldier_m_id">兵士マスターID</param>
        /// <param name="civilization_m_id">文明マスターID</param>
        /// <returns>兵士グラフィックマスター</returns>
        BattleSoldierGraphicMaster GetBattleSoldierGraphicMaster(int battle_soldier_m_id, int civilization_m_id);

        /// <summary>
        /// 補正時代ごとの対戦建物の補正
        /// </summary>
        /// <param name="age">時代</param>
        float GetBattleBuildingPrepFactor(int age);

        /// <summary>
        /// 対戦建物マスターの取得
        /// </summary>
        /// <param name="battle_building_m_id"></param>
        /// <returns></returns>
        BattleBuildingMaster GetBattleBuildingMaster(int battle_building_m_id);

        /// <summary>
        /// 駐屯時に配置される対戦建物IDを返す。
        /// 結構固定。サーバ上で管理するのが筋かとも思うが。
        /// </summary>
        /// <returns>IdsForGarrison[]</returns>
        int[] GetIdsForGarrison();

        /// <summary>
        /// 対戦建物のレベルマスターの取得
        /// </summary>
        /// <param name="battle_building_m_id">対戦建物マスターID</param>
        /// <param name="level">レベル</param>
        /// <returns>対戦建物のレベルマスター</returns>
        BattleBuildingLevelMaster GetBattleBuildingLevelMaster(int battle_building_m_id, int level);

        /// <summary>
        /// 技術マスターIDに対応する対戦建物のレベルマスター取得
        /// </summary>
        /// <param name="technology_m_id">技術マスターID</param>
        /// <returns>対戦建物のレベルマスター</returns>
        BattleBuildingLevelMaster GetBattleBuildingLevelMaster(int technology_m_id);

        /// <summary>
        /// 対戦建物のグラフィックマスターの取得
        /// </summary>
        /// <param name="battle_building_m_id">対戦建物マスターID</param>
        /// <param name="level">レベル</param>
        /// <param name="civ">文明</param>
        /// <returns>対戦建物のグラフィックマスター</returns>
        BattleBuildingGraphicMaster GetBattleBuildingGraphicMaster(int battle_building_m_id, int level, int civ);

        /// <summary>
        /// 対戦建物地下のグラフィックマスターの取得
        /// </summary>
        /// <param name="battle_building_m_id">対戦建物マスターID</param>
        /// <param name="level">レベル</param>
        /// <param name="civ">文明</param>
        /// <returns>対戦建物地下のグラフィックマスター</returns>
        BattleBuildingUnderlayGraphicMaster GetBattleBuildingUnderlayGraphicMaster(int battle_building_m_id, int level, int civ);

        /// <summary>
        /// 対戦建物のレベルのマスターを全て取得する。
        /// </summary>
        /// <returns>対戦建物のレベルのマスターのリスト</returns>
        IEnumerable<BattleBuildingLevelMaster> GetBattleBuildingLevelMasters();

        /// <summary>
        /// 攻城兵器のマスターを取得
        /// </summary>
        /// <param name="battle_weapon_siege_m_id">攻城兵器マスターID</param>
        /// <returns>攻城兵器マスター</returns>
        BattleWeaponSiegeMaster GetWeaponSiegeMaster(int battle_weapon_siege_m_id);

        /// <summary>
        /// 技術マスターIDから攻城兵器のマスターを取得
        /// </summary>
        /// <param name="technology_m_id">技術マスターID</param>
        /// <returns>攻城兵器マスター</returns>
        BattleWeaponSiegeMaster GetWeaponSiegeMasterByTechnology(int technology_m_id);

        /// <summary>
        /// 攻城兵グラフィックマスターを取得(文明による見た目が違うために必要なデータ)
        /// </summary>
        /// <param name="battle_weapon_siege_m_id">攻城兵器マスターID</param>
        /// <param name="civilization_m_id">文明マスターID</param>
        /// <returns>攻城兵器グラフィックマスター</returns>
        BattleWeaponSiegeGraphicMaster GetWeaponSiegeGraphicMaster(int battle_weapon_siege_m_id, int civilization_m_id);

        /// <summary>
        /// 攻城兵マスター全件を取得
        /// </summary>
        /// <returns>攻城兵器マスターリスト</returns>
        IEnumerable<BattleWeaponSiegeMaster> GetWeaponSiegeMasters();
        
        /// <summary>
        /// おすすめ部隊のマスターの取得
        /// </summary>
        IEnumerable<DeckPackMaster> GetDeckPackMaster(int packId);
    }
}
