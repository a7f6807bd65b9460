/*
 * Serves civilization and technology master data from a mix of arrays cached in the constructor
 * and fresh queries on the kept connection. Civilization effect lookups start from the cached
 * effect-age rows for a civilization and age, then fetch the matching effect rows and stamp each
 * with that age row's effect_rate. Soldier-type lookups go through a type-to-category dictionary
 * built once from the battle soldier category table. Cached-array queries return deferred LINQ
 * sequences, while single-row queries return the first loaded row or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataStorage;
using Sisters;

public class TechnologyMasterDataSqlite : ITechnologyMasterRepository
{
	/// <summary>
	/// Kept for the methods that query on each call rather than reading the cached arrays.
	/// </summary>
	private System.Data.IDbConnection conn;
	private CivilizationAgeMaster[] civAgeMasters;
	private CivilizationMaster[] civMasters;
	private CivilizationEffectAgeMaster[] civEffectAgeMasters;
	private CivilizationBattleSoldierStrengthenMaster[] civBattleSoldierStrengthenMasters;
	private TechnologyMaster[] techMasters;
	private TechnologyCivilizationMaster[] techCivMasters;
	private TechnologyPreconditionMaster[] techPrecondMasters;
	private TechnologyInteriorProductionMaster[] techInteriorProductionMasters;
	private TechnologyBattleBuildingStrengthenMaster[] techBattleBuildingStrengthens;
	private TechnologyBattleWeaponStrengthenMaster[] techWeaponStrengthens;
	private TechnologyBattleSoldierStrengthenMaster[] techBattleSoldierStrengthens;
	private TechnologyBattleSoldierStrengthenAllMaster[] techBattleSoldierStrengthenAlls;
	/// <summary>
	/// Maps each soldier type to its category; filled once in the constructor and read by the
	/// soldier time, cost and strengthen lookups.
	/// </summary>
	private Dictionary<SoldierType, SoldierCategory> category;

	public TechnologyMasterDataSqlite(System.Data.IDbConnection conn)
	{
		this.conn = conn;
		// Each cached table is read in full once here, so later changes in the database are not
		// seen by methods that use these arrays.
		this.civMasters = CivilizationMaster.LoadAll(conn, string.Empty).ToArray();
		this.civAgeMasters = CivilizationAgeMaster.LoadAll(conn, string.Empty).ToArray();
		this.civEffectAgeMasters = CivilizationEffectAgeMaster.LoadAll(conn, string.Empty).ToArray();
		this.civBattleSoldierStrengthenMasters = CivilizationBattleSoldierStrengthenMaster.LoadAll(conn, string.Empty).ToArray();
		this.techMasters = TechnologyMaster.LoadAll(conn, string.Empty).ToArray();
		this.techCivMasters = TechnologyCivilizationMaster.LoadAll(conn, string.Empty).ToArray();
		this.techPrecondMasters = TechnologyPreconditionMaster.LoadAll(conn, string.Empty).ToArray();
		this.techInteriorProductionMasters = TechnologyInteriorProductionMaster.LoadAll(conn, string.Empty).ToArray();
		this.techBattleBuildingStrengthens = TechnologyBattleBuildingStrengthenMaster.LoadAll(conn, string.Empty).ToArray();
		this.techWeaponStrengthens = TechnologyBattleWeaponStrengthenMaster.LoadAll(conn, string.Empty).ToArray();
		this.techBattleSoldierStrengthens = TechnologyBattleSoldierStrengthenMaster.LoadAll(conn, string.Empty).ToArray();
		this.techBattleSoldierStrengthenAlls = TechnologyBattleSoldierStrengthenAllMaster.LoadAll(conn, string.Empty).ToArray();
		this.category = new Dictionary<SoldierType, SoldierCategory>();
		var canCategorys = BattleSoldierCategoryMaster.LoadAll(conn, string.Empty);

		// Dictionary.Add throws ArgumentException if two rows share a soldier_type, so
		// construction fails on a duplicate.
		foreach (var c in canCategorys)
		{
			this.category.Add(c.soldier_type, c.soldier_category);
		}
	}

	public CivilizationAgeMaster GetCivilizationAgeMaster(int civilizationId, int age)
	{
		// Needs both the civilization id and the age to match; yields the default value when no
		// row does.
		return this.civAgeMasters.FirstOrDefault(t => t.civilization_m_id == civilizationId && t.age == age);
	}
	
	public CivilizationMaster GetCivilizationMaster(int civilizationId)
	{
		return this.civMasters.FirstOrDefault(t => t.civilization_m_id == civilizationId);
	}

	public IEnumerable<CivilizationMaster> GetCivilizationMaster()
	{
		// Hands out the cached array itself, in the order the rows were loaded.
		return this.civMasters;
	}

	public CivilizationLevelMaster GetCivilizationLevelMaster(int civilization_m_id, int level)
	{
		// Queried on every call; the loop returns the first row the query yields, or null when
		// none match.
		var levelMasters = CivilizationLevelMaster.LoadAll(this.conn, string.Format("civilization_m_id = {0} AND level = {1}", civilization_m_id, level));
		foreach (var levelMaster in levelMasters)
		{
			return levelMaster;
		}
		return null;
	}

	public int GetCivilizationMaxLevel(int civilization_m_id)
	{
		// The ORDER BY and LIMIT are appended to the filter text, so the single row returned holds
		// the highest level; for example, levels 1 to 10 for civilization 2 give 10.
		var levelMasters = CivilizationLevelMaster.LoadAll(this.conn, string.Format("civilization_m_id = {0} ORDER BY level DESC LIMIT 1", civilization_m_id));
		foreach (var levelMaster in levelMasters)
		{
			return levelMaster.level;
		}
		// Reached only when the civilization has no level rows.
		throw new ArgumentException("CivilizationMasterId is invalid : " + civilization_m_id);
	}

	public CivilizationEffectMaster GetCivilizationEffectMaster(int effectId)
	{
		var effMasters = CivilizationEffectMaster.LoadAll(this.conn, string.Format("effect_id = {0}", effectId));
		foreach (var effMaster in effMasters)
		{
			return effMaster;
		}
		return null;
	}

	public IEnumerable<CivilizationEffectAgeMaster> GetCivilizationEffectAgeMaster(int civilizationId, int age)
	{
		// Deferred: the filter runs each time the result is enumerated, and the callers in this
		// class enumerate it at once.
		return this.civEffectAgeMasters.Where(t => t.civilization_m_id == civilizationId && t.age == age).AsEnumerable();
	}

	public IEnumerable<CivilizationBattleBuildingStrengthenMaster> GetCivilizationBattleBuildingStrengthenMaster(int civ, int age, BattleBuildingType buildingType)
	{
		var list = new List<CivilizationBattleBuildingStrengthenMaster>();

		var effAllMasters = this.GetCivilizationEffectAgeMaster(civ, age);

		foreach (var effAllMaster in effAllMasters)
		{
			// Rows for the given building type and rows marked all both match; for an age with
			// effects 5 and 7, each effect issues its own query and the results are appended in
			// effect order.
			var effMasters = CivilizationBattleBuildingStrengthenMaster.LoadAll(this.conn, string.Format("effect_id = {0} AND (battle_building_type = {1} OR battle_building_type = {2})", effAllMaster.effect_id, (int)BattleBuildingType.all, (int)buildingType));

			foreach (var effMaster in effMasters)
			{
				// The rows come from a fresh query, so overwriting effect_rate with the age row's
				// rate changes no cached or shared row.
				effMaster.effect_rate = effAllMaster.effect_rate;
				list.Add(effMaster);
			}
		}

		return list;
	}

	public IEnumerable<CivilizationBattleWeaponStrengthenMaster> GetCivilizationBattleWeaponStrengthenMaster(int civ, int age, WeaponSiegeCategory weaponCategory)
	{
		var list = new List<CivilizationBattleWeaponStrengthenMaster>();

		var effAllMasters = this.GetCivilizationEffectAgeMaster(civ, age);

		foreach (var effAllMaster in effAllMasters)
		{
			// As with buildings, rows for the all category match any requested weapon category.
			var effMasters = CivilizationBattleWeaponStrengthenMaster.LoadAll(this.conn, string.Format("effect_id = {0} AND (weapon_siege_category = {1} OR weapon_siege_category = {2})", effAllMaster.effect_id, (int)WeaponSiegeCategory.all, (int)weaponCategory));

			foreach (var effMaster in effMasters)
			{
				// Stamps the rate of the effect-age row that led to this row.
				effMaster.effect_rate = effAllMaster.effect_rate;
				list.Add(effMaster);
			}
		}

		return list;
	}

	/// <summary>
	/// Returns copies of the cached rows carrying this civilization and age's effect_rate, so the
	/// cached rows and results for other civilizations or ages keep their own rate.
	/// </summary>
	public IEnumerable<CivilizationBattleSoldierStrengthenMaster> GetCivilizationBattleSoldierStrengthenMaster(int civ, int age, SoldierCategory soldierCategory)
	{
		var list = new List<CivilizationBattleSoldierStrengthenMaster>();

		var effAllMasters = this.GetCivilizationEffectAgeMaster(civ, age);

		foreach (var effAllMaster in effAllMasters)
		{
			// Filters the cached array instead of querying; a row matches when its category is all
			// or equals the requested one.
			var effMasters = this.civBattleSoldierStrengthenMasters.Where(t => t.effect_id == effAllMaster.effect_id && (t.soldier_category == SoldierCategory.all || t.soldier_category == soldierCategory)).AsEnumerable();

			foreach (var effMaster in effMasters)
			{
				list.Add(new CivilizationBattleSoldierStrengthenMaster(effMaster.effect_id, effMaster.soldier_category, effMaster.ability_type, effAllMaster.effect_rate));
			}
		}

		return list;
	}

	/// <summary>
	/// Same as above without the category filter; effect_rate is set only on the returned
	/// copies.
	/// </summary>
	public IEnumerable<CivilizationBattleSoldierStrengthenMaster> GetAllCivilizationBattleSoldierStrengthenMaster(int civ, int age)
	{
		var list = new List<CivilizationBattleSoldierStrengthenMaster>();

		var effAllMasters = this.GetCivilizationEffectAgeMaster(civ, age);

		foreach (var effAllMaster in effAllMasters)
		{
			// Every cached row with the effect id is included, whatever its soldier category.
			var effMasters = this.civBattleSoldierStrengthenMasters.Where(t => t.effect_id == effAllMaster.effect_id).AsEnumerable();

			foreach (var effMaster in effMasters)
			{
				list.Add(new CivilizationBattleSoldierStrengthenMaster(effMaster.effect_id, effMaster.soldier_category, effMaster.ability_type, effAllMaster.effect_rate));
			}
		}

		return list;
	}

	public IEnumerable<CivilizationHeroSkillStrengthenMaster> GetCivilizationHeroSkillStrengthenMaster(int civ, int age)
	{
		var list = new List<CivilizationHeroSkillStrengthenMaster>();

		var effAllMasters = this.GetCivilizationEffectAgeMaster(civ, age);

		foreach (var effAllMaster in effAllMasters)
		{
			// Queried per effect like the building and weapon lookups, so setting effect_rate
			// below touches only these fresh rows.
			var effMasters = CivilizationHeroSkillStrengthenMaster.LoadAll(this.conn, string.Format("effect_id = {0}", effAllMaster.effect_id));

			foreach (var effMaster in effMasters)
			{
				effMaster.effect_rate = effAllMaster.effect_rate;
				list.Add(effMaster);
			}
		}

		return list;
	}

	public TechnologyMaster GetTechnologyMaster(int technologyId)
	{
		return this.techMasters.FirstOrDefault(t => t.technology_m_id == technologyId);
	}

	/// <summary>
	/// Runs a query with a subselect, so only technologies that have at least one row in
	/// technology_civilization_m come back; the cached techMasters array is not used.
	/// </summary>
	public IEnumerable<TechnologyMaster> GetTechnologyMastersAvailable()
	{
		// 研究可能技術一覧を取得
		return TechnologyMaster.LoadAll(this.conn, "technology_m_id IN (SELECT technology_m_id FROM technology_civilization_m)");
	}

	/// <summary>
	/// Includes every unlock technology whose age is the given age or below; for age 3, rows with
	/// age 1, 2 and 3 all match.
	/// </summary>
	public IEnumerable<TechnologyMaster> GetAllAgeUnlockTechnologyMasters(int age)
	{
		// アンロック技術を取得
		return this.techMasters.Where(t => t.age_unlock == true && t.age <= age).AsEnumerable();
	}

	/// <summary>
	/// Unlike the method above, only rows whose age equals the given age match.
	/// </summary>
	public IEnumerable<TechnologyMaster> GetAgeUnlockTechnologyMasters(int age)
	{
		// アンロック技術を取得
		return this.techMasters.Where(t => t.age_unlock == true && t.age == age).AsEnumerable();
	}

	public TechnologyCivilizationMaster GetTechnologyCivilizationMaster(int technologyId, int civilizationId)
	{
		return this.techCivMasters.FirstOrDefault(t => t.technology_m_id == technologyId && t.civilization_m_id == civilizationId);
	}

	public IEnumerable<TechnologyCivilizationMaster> GetTechnologyCivilizationMasterList(int technologyId)
	{
		return this.techCivMasters.Where(t => t.technology_m_id == technologyId).AsEnumerable();
	}

	public IEnumerable<TechnologyPreconditionMaster> GetTechnologyPreconditionMasterList(int technologyId)
	{
		return this.techPrecondMasters.Where(t => t.technology_m_id == technologyId).AsEnumerable();
	}

	public IEnumerable<TechnologyInteriorSoldierTimeMaster> GetTechnologyInteriorSoldierTimeMastersBySoldierId(SoldierType soldier_type)
	{
		// The soldier type is first mapped to its category; a type absent from the dictionary
		// throws KeyNotFoundException before any query runs.
		var masters = TechnologyInteriorSoldierTimeMaster.LoadAll(this.conn, string.Format("soldier_category = {0}", (int)category[soldier_type]));
		return masters;
	}

	public IEnumerable<TechnologyInteriorSoldierCostMaster> GetTechnologyInteriorSoldierCostMasterBySoldierId(SoldierType soldier_type)
	{
		var masters = TechnologyInteriorSoldierCostMaster.LoadAll(this.conn, string.Format("soldier_category = {0}", (int)category[soldier_type]));
		return masters;
	}

	public IEnumerable<TechnologyInteriorProductionMaster> GetTechnologyInteriorProductionMaster(ResourceType resource_type)
	{
		return this.techInteriorProductionMasters.Where(t => t.resource_type == resource_type).AsEnumerable();
	}

	public IEnumerable<TechnologyBattleBuildingStrengthenMaster> GetTechnologyBattleBuildingStrengthenMaster(IList<int> myTechs, BattleBuildingType buildingType)
	{
		// Matches the building type exactly and needs the technology id in myTechs; myTechs is
		// read only when the result is enumerated, so later edits to that list change the result.
		return this.techBattleBuildingStrengthens.Where(master => master.battle_building_type == buildingType && myTechs.Contains(master.technology_m_id)).AsEnumerable();
	}

	public IEnumerable<TechnologyBattleWeaponStrengthenMaster> GetTechnologyBattleWeaponStrengthenMaster(IList<int> myTechs, WeaponSiegeCategory weaponCategory)
	{
		return this.techWeaponStrengthens.Where(master => master.weapon_siege_category == weaponCategory && myTechs.Contains(master.technology_m_id)).AsEnumerable();
	}

	public IEnumerable<TechnologyBattleSoldierStrengthenMaster> GetTechnologyBattleSoldierStrengthenMaster(IList<int> myTechs, SoldierType soldierType)
	{
		// The dictionary lookup sits inside the lambda, so an unknown soldier type throws only
		// when the result is enumerated, and only if the cached array is non-empty.
		return this.techBattleSoldierStrengthens.Where(master => master.soldier_category == this.category[soldierType] && myTechs.Contains(master.technology_m_id)).AsEnumerable();
	}

	public IEnumerable<TechnologyBattleSoldierStrengthenMaster> GetUnlockedTechnologyBattleSoldierStrengthenMaster(IList<int> myTechs)
	{
		// Returns every strengthen row for an owned technology, across all soldier categories.
		return this.techBattleSoldierStrengthens.Where(master => myTechs.Contains(master.technology_m_id)).AsEnumerable();
	}

	public TechnologyBattleSoldierStrengthenAllMaster GetTechnologyBattleSoldierStrengthenAllMaster(int technology_m_id, SoldierAbilityType abilityType)
	{
		// Needs both the technology id and the ability type to match; yields the default value
		// when none do.
		return this.techBattleSoldierStrengthenAlls.FirstOrDefault(t => t.technology_m_id == technology_m_id && t.ability_type == abilityType);
	}

	public IEnumerable<TechnologyTileMeshMaster> GetTechnologyTileMeshMaster(TechnologyTileMeshCategory category_id)
	{
		// A fresh query per call, with the category enum cast to its integer value in the filter.
		return TechnologyTileMeshMaster.LoadAll(this.conn, string.Format("category_id = {0}", (int)category_id));
	}

	public TechnologyInteriorProductionMaster GetInteriorProduction(int technology_id)
	{
		// Served from the cache and returns only the first production row for the technology, even
		// if it has several.
		return this.techInteriorProductionMasters.FirstOrDefault(t => t.technology_m_id == technology_id);
	}

	public TechnologyInteriorSoldierCostMaster GetInteriorSoldierCost(int technology_id)
	{
		// These single-row lookups query by technology id on each call and return the first row or
		// null.
		var masters = TechnologyInteriorSoldierCostMaster.LoadAll(this.conn, string.Format("technology_m_id = {0}", technology_id));
		foreach (var master in masters)
		{
			return master;
		}
		return null;
	}

	public TechnologyInteriorSoldierTimeMaster GetInteriorSoldierTime(int technology_id)
	{
		var masters = TechnologyInteriorSoldierTimeMaster.LoadAll(this.conn, string.Format("technology_m_id = {0}", technology_id));
		foreach (var master in masters)
		{
			return master;
		}
		return null;
	}

	public TechnologyBattleSoldierStrengthenMaster GetSoldierStrengthen(int technology_id)
	{
		// Reads the database even though techBattleSoldierStrengthens holds rows from the same
		// loader, and returns only the first row for the technology.
		var masters = TechnologyBattleSoldierStrengthenMaster.LoadAll(this.conn, string.Format("technology_m_id = {0}", technology_id));
		foreach (var master in masters)
		{
			return master;
		}
		return null;
	}

	public TechnologyBattleBuildingStrengthenMaster GetBattleBuildingStrengthen(int technology_id)
	{
		var masters = TechnologyBattleBuildingStrengthenMaster.LoadAll(this.conn, string.Format("technology_m_id = {0}", technology_id));
		foreach (var master in masters)
		{
			return master;
		}
		return null;
	}

	public IEnumerable<TechnologyBattleWeaponStrengthenMaster> GetWeaponStrengthen(int technology_id)
	{
		// Unlike the single-row lookups above, every weapon row for the technology is returned.
		return TechnologyBattleWeaponStrengthenMaster.LoadAll(this.conn, string.Format("technology_m_id = {0}", technology_id));
	}

    public Dictionary<SoldierType, SoldierCategory>  getBattleSoldierCategory()
    {
        // Returns the live dictionary, so changes a caller makes alter every later soldier-type
        // lookup in this class.
        return category;
    }

	public IEnumerable<TechnologyPackMaster> GetTechnologyPackMaster(int packId)
	{
		// Queried per call with the pack id in the filter.
		return TechnologyPackMaster.LoadAll(this.conn, string.Format("technology_pack_id = {0}", packId));
	}
}
