using System.Collections.Generic;
using Sisters;

namespace DataStorage
{
    public interface ITechnologyMasterRepository
    {
        /// <summary>
        /// 文明時代のマスター
        /// </summary>
        /// <param name="civilizationId">文明ID</param>
        /// <param name="age">時代</param>
        /// <returns>文明時代マスター</returns>
        CivilizationAgeMaster GetCivilizationAgeMaster(int civilizationId,int age);

        /// <summary>
        /// 文明ごとのマスター
        /// </summary>
        /// <param name="civilizationId">文明ID</param>
        /// <returns>文明ごとのマスター</returns>
        CivilizationMaster GetCivilizationMaster(int civilizationId);

        /// <summary>
        /// This parameterless overload returns all civilization masters as a sequence. It shares
        /// its name with the id-keyed overload, so a call with no argument resolves here.
        /// </summary>
        IEnumerable<CivilizationMaster> GetCivilizationMaster();

        /// <summary>
        /// 技術レベルのマスター
        /// </summary>
        /// <param name="civilization_m_id">文明マスターID</param>
        /// <param name="level">レベル</param>
        /// <returns>レベルマスターの取得</returns>
        CivilizationLevelMaster GetCivilizationLevelMaster(int civilization_m_id, int level);

        /// <summary>
        /// 文明のレベルの上限を返す
        /// </summary>
        /// <param name="civilization_m_id">文明マスターID</param>
        int GetCivilizationMaxLevel(int civilization_m_id);

        /// <summary>
        /// 文明対戦建物強化のマスターを取得する
        /// </summary>
        /// <param name="civ">文明マスターID</param>
        /// <param name="age">時代</param>
        /// <param name="buildingType">建物タイプ</param>
        IEnumerable<CivilizationBattleBuildingStrengthenMaster> GetCivilizationBattleBuildingStrengthenMaster(int civ, int age, BattleBuildingType buildingType);


        /// <summary>
        /// 攻城兵器関連の文明強化マスターを取得する
        /// </summary>
        /// <param name="civ">文明マスターID</param>
        /// <param name="age">時代</param>
        /// <param name="weaponCategory">兵器カテゴリタイプ</param>
        IEnumerable<CivilizationBattleWeaponStrengthenMaster> GetCivilizationBattleWeaponStrengthenMaster(int civ, int age, WeaponSiegeCategory weaponCategory);

        /// <summary>
        /// 兵士強化のマスターを取得する
        /// </summary>
        /// <param name="civ">文明マスターID</param>
        /// <param name="age">時代</param>
        /// <param name="soldierCategory">兵士タイプ</param>
        IEnumerable<CivilizationBattleSoldierStrengthenMaster> GetCivilizationBattleSoldierStrengthenMaster(int civ, int age, SoldierCategory soldierCategory);

        /// <summary>
        /// 兵士強化のマスターを取得する
        /// </summary>
        /// <param name="civ">文明マスターID</param>
        /// <param name="age">時代</param>
        IEnumerable<CivilizationBattleSoldierStrengthenMaster> GetAllCivilizationBattleSoldierStrengthenMaster(int civ,int age);

        /// <summary>
        /// 文明英雄スキル強化マスターの取得
        /// </summary>
        /// <param name="civ">文明マスターID</param>
        /// <param name="age">時代</param>
        /// <returns></returns>
        IEnumerable<CivilizationHeroSkillStrengthenMaster> GetCivilizationHeroSkillStrengthenMaster(int civ, int age);

        /// <summary>
        /// 文明エフェクトマスターの取得
        /// </summary>
        /// <param name="effectId">エフェクトID</param>
        /// <returns>文明エフェクトマスター</returns>
        CivilizationEffectMaster GetCivilizationEffectMaster(int effectId);

        /// <summary>
        /// 文明時代エフェクトマスターの取得
        /// </summary>
        /// <param name="civilizationId">文明ID</param>
        /// <param name="age">時代</param>
        /// <returns>文明エフェクトマスター</returns>
        IEnumerable<CivilizationEffectAgeMaster> GetCivilizationEffectAgeMaster(int civilizationId, int age);

        /// <summary>
        /// 技術マスターの取得
        /// </summary>
        /// <param name="technologyId">技術ID</param>
        /// <returns>技術マスター</returns>
        TechnologyMaster GetTechnologyMaster(int technologyId);

        /// <summary>
        /// 使用可能な技術マスターリストの取得
        /// </summary>
        /// <remarks> マスター研究ができる方と近いロジックは混ぜないように注意してください</remarks>
        /// <returns></returns>
        IEnumerable<TechnologyMaster> GetTechnologyMastersAvailable();

        /// <summary>
        /// 指定の時代と以下でアンロックされる技術マスターの取得
        /// </summary>
        /// <remarks> マスター研究ができる方と近いロジックは混ぜないように注意してください</remarks>
        IEnumerable<TechnologyMaster> GetAllAgeUnlockTechnologyMasters(int age);

        /// <summary>
        /// 指定の時代でアンロックされる技術マスターの取得
        /// </summary>
        /// <remarks> マスター研究ができる方と近いロジックは混ぜないように注意してください</remarks>
        IEnumerable<TechnologyMaster> GetAgeUnlockTechnologyMasters(int age);

        /// <summary>
        /// 技術文明マスターの取得
        /// </summary>
        /// <param name="technologyId">技術ID</param>
        /// <param name="civilizationId">文明ID</param>
        TechnologyCivilizationMaster GetTechnologyCivilizationMaster(int technologyId, int civilizationId);

        /// <summary>
        /// 技術文明マスターリストの取得
        /// </summary>
        /// <param name="technologyId">技術ID</param>
        IEnumerable<TechnologyCivilizationMaster> GetTechnologyCivilizationMasterList(int technologyId);

        /// <summary>
        /// 技術前提条件マスターリストの取得
        /// </summary>
        /// <param name="technologyId">技術ID</param>
        IEnumerable<TechnologyPreconditionMaster> GetTechnologyPreconditionMasterList(int technologyId);

        /// <summary>
        /// 技術内城訓練時間のマスターを取得する。
        /// </summary>
        /// <param name="soldier_type">兵士ID</param>
        IEnumerable<TechnologyInteriorSoldierTimeMaster> GetTechnologyInteriorSoldierTimeMastersBySoldierId(SoldierType soldier_type);

        /// <summary>
        /// 技術内城訓練コストのマスターを取得する。
        /// </summary>
        /// <param name="soldier_type">兵士ID</param>
        IEnumerable<TechnologyInteriorSoldierCostMaster> GetTechnologyInteriorSoldierCostMasterBySoldierId(SoldierType soldier_type);

        /// <summary>
        /// 技術内城生産のマスターを取得する。
        /// </summary>
        /// <param name="resource_type">生産タイプID</param>
        IEnumerable<TechnologyInteriorProductionMaster> GetTechnologyInteriorProductionMaster(ResourceType resource_type);

        /// <summary>
        /// 技術対戦建物強化のマスターを取得する。
        /// </summary>
        /// <param name="myTechs">自分の研究済みの技術IDのリスト</param>
        /// <param name="buildingType">建物カテゴリタイプ</param>
        IEnumerable<TechnologyBattleBuildingStrengthenMaster> GetTechnologyBattleBuildingStrengthenMaster(IList<int> myTechs, BattleBuildingType buildingType);

        /// <summary>
        /// 技術兵器強化のマスターを取得する。
        /// </summary>
        /// <param name="myTechs">自分の研究済みの技術IDのリスト</param>
        /// <param name="weaponCategory">兵器カテゴリタイプ</param>
        IEnumerable<TechnologyBattleWeaponStrengthenMaster> GetTechnologyBattleWeaponStrengthenMaster(IList<int> myTechs, WeaponSiegeCategory weaponCategory);

        /// <summary>
        /// 技術兵士強化のマスターを取得する。
        /// </summary>
        /// <param name="myTechs">自分の研究済みの技術IDのリスト</param>
        /// <param name="soldierType">兵士カテゴリタイプ</param>
        IEnumerable<TechnologyBattleSoldierStrengthenMaster> GetTechnologyBattleSoldierStrengthenMaster(IList<int> myTechs, SoldierType soldierType);

        /// <summary>
        /// 既に開発されている技術兵士強化マスターの取得
        /// </summary>
        /// <param name="myTechs">自分の研究済みの技術IDのリスト</param>
        IEnumerable<TechnologyBattleSoldierStrengthenMaster> GetUnlockedTechnologyBattleSoldierStrengthenMaster(IList<int> myTechs);

        /// <summary>
        /// 技術兵士強化の全兵士共通のマスターを取得する。
        /// </summary>
        /// <param name="technology_m_id">技術マスターID</param>
        /// <param name="abilityType">能力のタイプ</param>
        TechnologyBattleSoldierStrengthenAllMaster GetTechnologyBattleSoldierStrengthenAllMaster(int technology_m_id, SoldierAbilityType abilityType);

        /// <summary>
        /// 技術タイルメッシュのマスターを取得する。
        /// </summary>
        /// <param name="category_id">技術タイルカテゴリID</param>
        IEnumerable<TechnologyTileMeshMaster> GetTechnologyTileMeshMaster(TechnologyTileMeshCategory category_id);

        /// <summary>
        /// 技術からIdで技術内城生産マスタを取得する
        /// </summary>
        /// <param name="technology_id">技術id</param>
        /// <returns>技術内城生産種別ごとのマスタ</returns>
        TechnologyInteriorProductionMaster GetInteriorProduction(int technology_id);

        /// <summary>
        /// 技術からIdで技術内城訓練にかかるコストマスタを取得する
        /// </summary>
        /// <param name="technology_id">技術id</param>
        /// <returns>技術内城訓練ごとのマスタ</returns>
        TechnologyInteriorSoldierCostMaster GetInteriorSoldierCost(int technology_id);

        /// <summary>
        /// 技術からIdで技術内城訓練にかかる時間のマスタを取得する
        /// </summary>
        /// <param name="technology_id">技術id</param>
        /// <returns>技術内城訓練時間ごとのマスタ</returns>
        TechnologyInteriorSoldierTimeMaster GetInteriorSoldierTime(int technology_id);

        /// <summary>
        /// 技術からIdで技術対戦兵士強化マスタを取得する
        /// </summary>
        /// <param name="technology_id">技術id</param>
        /// <returns>兵士強化マスタ</returns>
        TechnologyBattleSoldierStrengthenMaster GetSoldierStrengthen(int technology_id);

        /// <summary>
        /// 技術からIdで技術対戦建物強化マスタを取得する
        /// </summary>
        /// <param name="technology_id">技術id</param>
        /// <returns>建物強化マスタ</returns>
        TechnologyBattleBuildingStrengthenMaster GetBattleBuildingStrengthen(int technology_id);

        /// <summary>
        /// 技術からIdで技術の攻城兵器強化マスタを取得する
        /// </summary>
        /// <param name="technology_id">技術id</param>
        /// <returns>兵器強化マスタ</returns>
        IEnumerable<TechnologyBattleWeaponStrengthenMaster> GetWeaponStrengthen(int technology_id);

        /// <summary>
        /// 兵士のカテゴリを取得するディクショナリー
        /// </summary>
        Dictionary<Sisters.SoldierType, Sisters.SoldierCategory> getBattleSoldierCategory();

        /// <summary>
        /// 技術パックの取得
        /// </summary>
        /// <param name="packId">技術パックID</param>
        IEnumerable<TechnologyPackMaster> GetTechnologyPackMaster(int packId);
    }
}
