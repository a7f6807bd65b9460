/*
 * Reads eighteen master tables from the connection once, in the constructor, into arrays, and
 * answers every lookup afterwards by a linear search in memory, so the connection is used only
 * while the object is being built. Single-row getters return the first row whose keys match, or
 * null when none does. List getters either filter and sort lazily or hand back a held array. Two
 * getters compute a maximum that falls back to 0 on an empty set, and one turns a stored rate into
 * a factor.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataStorage;
using Sisters;

namespace DataStorageImplements
{
    /// <summary>
    /// Heroes, skills, soldiers, battle buildings and siege weapons. The tables are read once in
    /// the constructor and held for the lifetime of this object.
    /// </summary>
    public class UnitMasterRepositorySqlite : IUnitMasterRepository
    {
        /// <summary>
        /// Each array keeps one table's rows in the order LoadAll yields them. FirstOrDefault
        /// returns the first match, so that order decides which row wins when two rows share a key.
        /// </summary>
        private HeroMaster[] heroes;
        private HeroLevelMaster[] heroLevels;
        private HeroLevelCapMaster[] heroLevelCaps;
        private InitialHeroesMaster[] initialHeroes;
        private HeroSkillMaster[] skills;
        private HeroSkillTargetMaster[] skillTargets;
        private SkillStateChangeMaster[] skillStateChanges;
        private BattleSoldierMaster[] soldiers;
        private BattleSoldierCategoryMaster[] soldierCategories;
        private BattleSoldierGraphicMaster[] soldierGraphics;
        private BattleBuildingPreparationMaster[] buildingPreparations;
        private BattleBuildingMaster[] battleBuildings;
        private BattleBuildingLevelMaster[] battleBuildingLevels;
        private BattleBuildingGraphicMaster[] battleBuildingGraphics;
        private BattleBuildingUnderlayGraphicMaster[] battleBuildingUnderlays;
        private BattleWeaponSiegeMaster[] weaponSieges;
        private BattleWeaponSiegeGraphicMaster[] weaponSiegeGraphics;
        private DeckPackMaster[] deckPacks;

        /// <summary>
        /// The tables are read one after another and materialized with ToArray. An exception from
        /// any LoadAll propagates out of the constructor, and no repository is made.
        /// </summary>
        public UnitMasterRepositorySqlite(IDbConnection conn)
        {
            heroes = HeroMaster.LoadAll(conn, string.Empty).ToArray();
            heroLevels = HeroLevelMaster.LoadAll(conn, string.Empty).ToArray();
            heroLevelCaps = HeroLevelCapMaster.LoadAll(conn, string.Empty).ToArray();
            initialHeroes = InitialHeroesMaster.LoadAll(conn, string.Empty).ToArray();
            skills = HeroSkillMaster.LoadAll(conn, string.Empty).ToArray();
            skillTargets = HeroSkillTargetMaster.LoadAll(conn, string.Empty).ToArray();
            skillStateChanges = SkillStateChangeMaster.LoadAll(conn, string.Empty).ToArray();
            soldiers = BattleSoldierMaster.LoadAll(conn, string.Empty).ToArray();
            soldierCategories = BattleSoldierCategoryMaster.LoadAll(conn, string.Empty).ToArray();
            soldierGraphics = BattleSoldierGraphicMaster.LoadAll(conn, string.Empty).ToArray();
            buildingPreparations = BattleBuildingPreparationMaster.LoadAll(conn, string.Empty).ToArray();
            battleBuildings = BattleBuildingMaster.LoadAll(conn, string.Empty).ToArray();
            battleBuildingLevels = BattleBuildingLevelMaster.LoadAll(conn, string.Empty).ToArray();
            battleBuildingGraphics = BattleBuildingGraphicMaster.LoadAll(conn, string.Empty).ToArray();
            battleBuildingUnderlays = BattleBuildingUnderlayGraphicMaster.LoadAll(conn, string.Empty).ToArray();
            weaponSieges = BattleWeaponSiegeMaster.LoadAll(conn, string.Empty).ToArray();
            weaponSiegeGraphics = BattleWeaponSiegeGraphicMaster.LoadAll(conn, string.Empty).ToArray();
            deckPacks = DeckPackMaster.LoadAll(conn, string.Empty).ToArray();
        }

        public HeroMaster GetHeroMaster(int hero_m_id)
        {
            // Null when no hero has the id. If ids repeat, the first row read is returned.
            return heroes.FirstOrDefault(t => t.hero_m_id == hero_m_id);
        }

        public List<HeroMaster> GetHeroMasters()
        {
            // ToList builds a new list on each call, so a caller may add or remove items without
            // changing the held array.
            return heroes.ToList();
        }

        public int MaxRarityDefined
        {
            // Max throws on an empty sequence, hence the guard: with no hero rows the highest
            // rarity is 0.
            get { return heroes.Length == 0 ? 0 : heroes.Max(t => t.rarity); }
        }

        public HeroLevelMaster GetHeroLevelMaster(int hero_m_id, int level)
        {
            // Both the hero id and the level must match; a level with no row gives null.
            return heroLevels.FirstOrDefault(t => t.hero_m_id == hero_m_id && t.level == level);
        }

        public IEnumerable<InitialHeroesMaster> GetInitialHeroesMaster(CivilizationType type)
        {
            // The enum is cast to its number to compare with civilization_m_id. Rows come out
            // ascending by sort_id, and ties keep their read order because OrderBy is stable. The
            // query runs again each time the result is enumerated.
            return initialHeroes.Where(t => t.civilization_m_id == (int)type).OrderBy(t => t.sort_id);
        }

        public HeroLevelCapMaster GetHeroLevelCapMaster(int rarity, int capUps)
        {
            // capUps is compared with level_cap_up_count exactly. For example, rarity 3 with 2
            // cap-ups finds only the row (3, 2), and null if that row is absent.
            return heroLevelCaps.FirstOrDefault(t => t.rarity == rarity && t.level_cap_up_count == capUps);
        }

        public int GetHeroMaxLevelCapCount(int rarity)
        {
            // For example, rows for rarity 4 with counts 0, 1 and 2 give 2. A rarity with no rows
            // gives 0 rather than letting Max throw.
            var caps = heroLevelCaps.Where(t => t.rarity == rarity).ToArray();
            return caps.Length == 0 ? 0 : caps.Max(t => t.level_cap_up_count);
        }

        public HeroSkillMaster GetSkillMaster(int id)
        {
            return skills.FirstOrDefault(t => t.id == id);
        }

        public IEnumerable<HeroSkillTargetMaster> GetSkillTargetMaster()
        {
            // Returns the held array itself, not a copy, so every caller sees the same rows.
            return skillTargets;
        }

        public SkillStateChangeMaster GetSkillStateChangeMaster(int skill_add_status)
        {
            // The argument is compared with the state-change row's id.
            return skillStateChanges.FirstOrDefault(t => t.id == skill_add_status);
        }

        public BattleSoldierMaster GetBattleSoldierMaster(int battle_soldier_m_id)
        {
            return soldiers.FirstOrDefault(t => t.id == battle_soldier_m_id);
        }

        public BattleSoldierMaster GetBattleSoldierMasterByTechnology(int technology_m_id)
        {
            // The first soldier whose required_technology_m_id equals the given id, or null.
            return soldiers.FirstOrDefault(t => t.required_technology_m_id == technology_m_id);
        }

        public BattleSoldierCategoryMaster GetBattleSoldierCategoryMaster(SoldierType type)
        {
            // Compares the enum value directly; if two categories share a type, the first one read
            // is returned.
            return soldierCategories.FirstOrDefault(t => t.soldier_type == type);
        }

        public BattleSoldierGraphicMaster GetBattleSoldierGraphicMaster(int battle_soldier_m_id, int civilization_m_id)
        {
            // Soldier and civilization must match together. A missing pair gives null, with no
            // fallback to another civilization.
            return soldierGraphics.FirstOrDefault(t => t.battle_soldier_m_id == battle_soldier_m_id && t.civilization_m_id == civilization_m_id);
        }

        /// <summary>
        /// preparation_rate is in millionths; an age with no row gives 1.
        /// </summary>
        public float GetBattleBuildingPrepFactor(int age)
        {
            var prep = buildingPreparations.FirstOrDefault(t => t.battle_building_age == age);
            // For example, 1500000 gives 1.5 and 250000 gives 0.25. The float divisor keeps the
            // division fractional.
            return prep == null ? 1f : prep.preparation_rate / 1000000f;
        }

        public BattleBuildingMaster GetBattleBuildingMaster(int battle_building_m_id)
        {
            return battleBuildings.FirstOrDefault(t => t.battle_building_m_id == battle_building_m_id);
        }

        /// <summary>
        /// The battle buildings of the garrison type.
        /// </summary>
        public int[] GetIdsForGarrison()
        {
            // Ids come out in read order; the result is an empty array when no building has that
            // type.
            return battleBuildings.Where(t => t.building_type == BattleBuildingType.garrison).Select(t => t.battle_building_m_id).ToArray();
        }

        public BattleBuildingLevelMaster GetBattleBuildingLevelMaster(int battle_building_m_id, int level)
        {
            return battleBuildingLevels.FirstOrDefault(t => t.battle_building_m_id == battle_building_m_id && t.level == level);
        }

        /// <summary>
        /// This overload searches all buildings. It returns the first level row whose
        /// required_technology_m_id matches, whatever the building or level.
        /// </summary>
        public BattleBuildingLevelMaster GetBattleBuildingLevelMaster(int technology_m_id)
        {
            return battleBuildingLevels.FirstOrDefault(t => t.required_technology_m_id == technology_m_id);
        }

        public BattleBuildingGraphicMaster GetBattleBuildingGraphicMaster(int battle_building_m_id, int level, int civ)
        {
            // Building, level and civilization must all match, with no fallback when one of them
            // differs.
            return battleBuildingGraphics.FirstOrDefault(t => t.battle_building_m_id == battle_building_m_id && t.level == level && t.civilization_m_id == civ);
        }

        public BattleBuildingUnderlayGraphicMaster GetBattleBuildingUnderlayGraphicMaster(int battle_building_m_id, int level, int civ)
        {
            return battleBuildingUnderlays.FirstOrDefault(t => t.battle_building_m_id == battle_building_m_id && t.level == level && t.civilization_m_id == civ);
        }

        public IEnumerable<BattleBuildingLevelMaster> GetBattleBuildingLevelMasters()
        {
            // Hands out the held array, not a copy.
            return battleBuildingLevels;
        }

        public BattleWeaponSiegeMaster GetWeaponSiegeMaster(int battle_weapon_siege_m_id)
        {
            return weaponSieges.FirstOrDefault(t => t.battle_weapon_siege_m_id == battle_weapon_siege_m_id);
        }

        public BattleWeaponSiegeMaster GetWeaponSiegeMasterByTechnology(int technology_m_id)
        {
            // The first siege weapon tied to the technology id, or null.
            return weaponSieges.FirstOrDefault(t => t.technology_m_id == technology_m_id);
        }

        public BattleWeaponSiegeGraphicMaster GetWeaponSiegeGraphicMaster(int battle_weapon_siege_m_id, int civilization_m_id)
        {
            return weaponSiegeGraphics.FirstOrDefault(t => t.battle_weapon_siege_m_id == battle_weapon_siege_m_id && t.civilization_m_id == civilization_m_id);
        }

        public IEnumerable<BattleWeaponSiegeMaster> GetWeaponSiegeMasters()
        {
            // Hands out the held array, not a copy.
            return weaponSieges;
        }

        public IEnumerable<DeckPackMaster> GetDeckPackMaster(int packId)
        {
            // An unknown pack id gives an empty sequence. Otherwise the pack's rows come out
            // ascending by order_id.
            return deckPacks.Where(t => t.deck_pack_m_id == packId).OrderBy(t => t.order_id);
        }
    }
}
