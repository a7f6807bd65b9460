/*
 * Reads every constant row from the given database connection once, in the constructor, and copies
 * selected entries into read-only integer properties for IConstantMasterRepository. Each property
 * is filled by looking up its key in the in-memory array through one of two Get overloads. The
 * overload without a default throws when the key is absent, so construction fails if any required
 * key is missing. The overload with a default lets a small set of keys be absent. After
 * construction the properties do not change, so later database edits are not seen until a new
 * instance is built, while the public Get methods can still read keys that have no property.
 */
using System;
using System.Linq;
using DataStorage;
using System.Data;
using Sisters;

public class ConstantMasterRepositorySqlite : IConstantMasterRepository
{
	
	/// <summary>
	/// Snapshot of all constant rows, materialized with ToArray so lookups run against memory
	/// rather than the connection. Both Get overloads scan it linearly from the start, and nothing
	/// in this class reassigns it after the constructor.
	/// </summary>
	private AoeConstant[] constantMasters;
	
	/// <summary>
	/// The connection is read only inside this constructor and is not kept. It must be usable here.
	/// Any failure from the load, or from a missing required key, propagates out of the
	/// constructor, so no instance is produced.
	/// </summary>
	public ConstantMasterRepositorySqlite (IDbConnection conn)
	{
		// Must run before any Get call below, since both overloads read this array; if the lookups
		// ran first they would dereference a null field.
		constantMasters = AoeConstant.LoadAll(conn, string.Empty).ToArray();
		// A key passed without a default is required: if it has no row, Get throws and the
		// assignments after it are never reached. The value comes from the first row whose key
		// matches exactly, using the case-sensitive ordinal comparison of string ==.
		COST_DECK_ENABLE_PAGE = Get("COST_DECK_ENABLE_PAGE");
		COST_PENALTY_COEFFICIENT_UNIQUE_SOLDIER = Get("COST_PENALTY_COEFFICIENT_UNIQUE_SOLDIER");
		MAX_DECK_ENABLE_PAGE = Get("MAX_DECK_ENABLE_PAGE");
		EXPLORE_BASE_RATE = Get("EXPLORE_BASE_RATE");
		EXPLORE_BE_FRIEND_AT_RATE = Get("EXPLORE_BE_FRIEND_AT_RATE");
		EXPLORE_AMOUNT_RATE = Get("EXPLORE_AMOUNT_RATE");
		EXPLORED_AMOUNT_RATE = Get("EXPLORED_AMOUNT_RATE");
		MAX_EXPLORE_AMOUNT = Get("MAX_EXPLORE_AMOUNT");
		RESOURCE_CONTRIBUTION_WOOD_PROPORTION = Get("RESOURCE_CONTRIBUTION_WOOD_PROPORTION");
		RESOURCE_CONTRIBUTION_FOOD_PROPORTION = Get("RESOURCE_CONTRIBUTION_FOOD_PROPORTION");
		RESOURCE_CONTRIBUTION_GOLD_PROPORTION = Get("RESOURCE_CONTRIBUTION_GOLD_PROPORTION");
		RESOURCE_CONTRIBUTION_STONE_PROPORTION = Get("RESOURCE_CONTRIBUTION_STONE_PROPORTION");
		RESOURCE_CONTRIBUTION_AMOUNT = Get("RESOURCE_CONTRIBUTION_AMOUNT");
		RESOURCE_CONTRIBUTION_NEXT_AMOUNT = Get("RESOURCE_CONTRIBUTION_NEXT_AMOUNT");
		RESOURCE_CONTRIBUTION_PUSH_SECOND = Get("RESOURCE_CONTRIBUTION_PUSH_SECOND");
		MARKETPLACE_GIVING_MIN_LOT = Get("MARKETPLACE_GIVING_MIN_LOT");
		MAX_MESSAGE_NUMBER = Get("MAX_MESSAGE_NUMBER");
		ALLIANCE_SCOUT_PER_PAGE = Get("ALLIANCE_SCOUT_PER_PAGE");
		ALLIANCE_SCOUT_OPEN_INTERVAL = Get("ALLIANCE_SCOUT_OPEN_INTERVAL");
		ALLIANCE_MEMBER_ASSIST_INTERVAL = Get("ALLIANCE_MEMBER_ASSIST_INTERVAL");
		ALLIANCE_MEMBER_ASSIST_RESOURCE = Get("ALLIANCE_MEMBER_ASSIST_RESOURCE");
		ALLIANCE_TRANSFER_LOCK_INTERVAL = Get("ALLIANCE_TRANSFER_LOCK_INTERVAL");
		ALLIANCE_NAME_CHANGE_INTERVAL = Get("ALLIANCE_NAME_CHANGE_INTERVAL");
		ALLIANCE_REVENGE_TIME_LIMIT = Get("ALLIANCE_REVENGE_TIME_LIMIT");
		ALLIANCE_REVENGE_LIST_LIMIT = Get("ALLIANCE_REVENGE_LIST_LIMIT");
		ALLIANCE_PERSON_REVENGE_LIMIT = Get("ALLIANCE_PERSON_REVENGE_LIMIT");
		ALLIANCE_SCOUT_MAX_NUMBER = Get("ALLIANCE_SCOUT_MAX_NUMBER");
		COUNTRY_M_ID_DEFAULT = Get("COUNTRY_M_ID_DEFAULT");
		ASYNC_UNLOCK_SCENARIO_NUMBER = Get("ASYNC_UNLOCK_SCENARIO_NUMBER");
		TIRE_GOLD_WIN_CONSECUTIVE_AMOUNT = Get("TIRE_GOLD_WIN_CONSECUTIVE_AMOUNT");
		ASYNC_CHANGE_BASE_COST = Get("ASYNC_CHANGE_BASE_COST");
		// From here some keys pass a default, so a database lacking that row yields the literal
		// instead of an exception. A row that exists always wins over the default, even if the
		// stored value is zero.
		SNS_SHARE_SECRET_BOX_RATE = Get("SNS_SHARE_SECRET_BOX_RATE",100000);
		SNS_SHARE_FIRST_LOGIN_RATE = Get("SNS_SHARE_FIRST_LOGIN_RATE",100000);
		SNS_SHARE_CAMPAIGN_RATE = Get("SNS_SHARE_CAMPAIGN_RATE",100000);
		SNS_SHARE_BATTLE_DIVISON_UP = Get("SNS_SHARE_BATTLE_DIVISON_UP",100000);
		SNS_SHARE_AGE_MAX_RATE = Get("SNS_SHARE_AGE_MAX_RATE",500000);
		// Every recommended-deck coefficient shares the same fallback literal, and each key falls
		// back independently, so a database holding only some of these rows mixes stored values
		// with the literal.
		RECOMMEND_DECK_COEFFICIENT_HERO_HP = Get("RECOMMEND_DECK_COEFFICIENT_HERO_HP",1000000);
		RECOMMEND_DECK_COEFFICIENT_HERO_ATK = Get("RECOMMEND_DECK_COEFFICIENT_HERO_ATK",1000000);
		RECOMMEND_DECK_COEFFICIENT_HERO_DEF_MELEE = Get("RECOMMEND_DECK_COEFFICIENT_HERO_DEF_MELEE",1000000);
		RECOMMEND_DECK_COEFFICIENT_HERO_DEF_RANGED = Get("RECOMMEND_DECK_COEFFICIENT_HERO_DEF_RANGED",1000000);
		RECOMMEND_DECK_COEFFICIENT_HERO_SKILL = Get("RECOMMEND_DECK_COEFFICIENT_HERO_SKILL",1000000);
		RECOMMEND_DECK_COEFFICIENT_SOLDIER_HP = Get("RECOMMEND_DECK_COEFFICIENT_SOLDIER_HP",1000000);
		RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK = Get("RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK",1000000);
		RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_MELEE = Get("RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_MELEE",1000000);
		RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_RANGED = Get("RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_RANGED",1000000);
		RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK_RANGE = Get("RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK_RANGE",1000000);
		RECOMMEND_DECK_COEFFICIENT_SOLDIER_SPEED = Get("RECOMMEND_DECK_COEFFICIENT_SOLDIER_SPEED",1000000);
		// The two merge bonus coefficients fall back to different literals. For example, with no
		// MERGE_BONUS_COEFFICIENT_GREAT row this property becomes 1500000, while a row storing
		// 1200000 makes it 1200000.
		MERGE_BONUS_COEFFICIENT_GREAT = Get("MERGE_BONUS_COEFFICIENT_GREAT",1500000);
		MERGE_BONUS_COEFFICIENT_ULTIMATE = Get("MERGE_BONUS_COEFFICIENT_ULTIMATE",2000000);
		BUILDING_APPEARANCE_CHANGE_RATE = Get("BUILDING_APPEARANCE_CHANGE_RATE");
		BATTLE_BUILDING_AMOUNT = Get("BATTLE_BUILDING_AMOUNT");
		BATTLE_WEAPON_AMOUNT = Get("BATTLE_WEAPON_AMOUNT");
		BATTLE_RESOURCE_AMOUNT = Get("BATTLE_RESOURCE_AMOUNT");
		BATTLE_RESOURCE_FIRST_AMOUNT = Get("BATTLE_RESOURCE_FIRST_AMOUNT");
		BATTLE_RESOURCE_SET_INTERVAL = Get("BATTLE_RESOURCE_SET_INTERVAL");
		BATTLE_RESOURCE_START_VALUE = Get("BATTLE_RESOURCE_START_VALUE");
		BATTLE_RESOURCE_GET_LIMIT = Get("BATTLE_RESOURCE_GET_LIMIT");
		BATTLE_RESOURCE_GET_BASE = Get("BATTLE_RESOURCE_GET_BASE");
		BATTLE_RESOURCE_GET_BASE_ADD_INTERVAL = Get("BATTLE_RESOURCE_GET_BASE_ADD_INTERVAL");
		BATTLE_RESOURCE_GET_WAIT_TIME = Get("BATTLE_RESOURCE_GET_WAIT_TIME");
		BATTLE_RECOVERY_BR_RATE = Get("BATTLE_RECOVERY_BR_RATE");
		BATTLE_RECOVERY_WEAPON_BR_RATE = Get("BATTLE_RECOVERY_WEAPON_BR_RATE");
		BATTLE_RECOVERY_TIME_RATE = Get("BATTLE_RECOVERY_TIME_RATE");
		BATTLE_WORKER_MOVE_SPEED = Get("BATTLE_WORKER_MOVE_SPEED");
		BATTLE_WORKER_MOVE_SPEED_BUILD = Get("BATTLE_WORKER_MOVE_SPEED_BUILD");
		BATTLE_WORKER_BATTLERESOURCE_AMOUNT = Get("BATTLE_WORKER_BATTLERESOURCE_AMOUNT");
		BATTLE_WORKER_INTERVAL = Get("BATTLE_WORKER_INTERVAL");
		BATTLE_WORKER_FIRST_INTERVAL = Get("BATTLE_WORKER_FIRST_INTERVAL");
		BATTLE_BUILDING_HP_RATE = Get("BATTLE_BUILDING_HP_RATE");
		// Worked case: with no BATTLE_UNLOCK_AUTO_MODE_SCENARIO row this becomes 3, and the next
		// line gives 50 when its key is missing. BATTLE_EYESIGHT_EXTENT, which follows, passes no
		// default and is required again.
		BATTLE_UNLOCK_AUTO_MODE_SCENARIO = Get("BATTLE_UNLOCK_AUTO_MODE_SCENARIO",3);
		BATTLE_HERO_EYESIGHT_OPEN_RADIUS = Get("BATTLE_HERO_EYESIGHT_OPEN_RADIUS",50);
		BATTLE_EYESIGHT_EXTENT = Get("BATTLE_EYESIGHT_EXTENT");
		BATTLE_ROB_START_TIER = Get("BATTLE_ROB_START_TIER");
		BATTLE_ROB_LIMIT_DAY = Get("BATTLE_ROB_LIMIT_DAY");
		BATTLE_ROB_INTERVAL_MIN = Get("BATTLE_ROB_INTERVAL_MIN");
		BATTLE_ROB_INTERVAL_MAX = Get("BATTLE_ROB_INTERVAL_MAX");
		BATTLE_ROB_REQUEST_POLLING_INTERVAL = Get("BATTLE_ROB_REQUEST_POLLING_INTERVAL");
		HERO_SELL_CALC_B = Get("HERO_SELL_CALC_B");
		HERO_SELL_CALC_C = Get("HERO_SELL_CALC_C");
		HERO_SELL_CALC_F = Get("HERO_SELL_CALC_F");
		HERO_SELL_CALC_H = Get("HERO_SELL_CALC_H");
		SHOP_RESOURCE_RATE = Get("SHOP_RESOURCE_RATE");
		GEM_VALUE_SEGM_A = Get("GEM_VALUE_SEGM_A");
		GEM_VALUE_SEGM_B = Get("GEM_VALUE_SEGM_B");
		GEM_VALUE_SEGM_C = Get("GEM_VALUE_SEGM_C");
		GEM_VALUE_SEGM_D = Get("GEM_VALUE_SEGM_D");
		GEM_VALUE_BASE_P = Get("GEM_VALUE_BASE_P");
		GEM_VALUE_BASE_Q = Get("GEM_VALUE_BASE_Q");
		GEM_VALUE_BASE_R = Get("GEM_VALUE_BASE_R");
		GEM_VALUE_BASE_S = Get("GEM_VALUE_BASE_S");
		RESOURCE_VALUE_SEGM_A = Get("RESOURCE_VALUE_SEGM_A");
		RESOURCE_VALUE_SEGM_B = Get("RESOURCE_VALUE_SEGM_B");
		RESOURCE_VALUE_SEGM_C = Get("RESOURCE_VALUE_SEGM_C");
		RESOURCE_VALUE_SEGM_D = Get("RESOURCE_VALUE_SEGM_D");
		RESOURCE_VALUE_SEGM_E = Get("RESOURCE_VALUE_SEGM_E");
		RESOURCE_VALUE_SEGM_F = Get("RESOURCE_VALUE_SEGM_F");
		RESOURCE_VALUE_BASE_A = Get("RESOURCE_VALUE_BASE_A");
		RESOURCE_VALUE_BASE_B = Get("RESOURCE_VALUE_BASE_B");
		RESOURCE_VALUE_BASE_C = Get("RESOURCE_VALUE_BASE_C");
		RESOURCE_VALUE_BASE_D = Get("RESOURCE_VALUE_BASE_D");
		RESOURCE_VALUE_BASE_E = Get("RESOURCE_VALUE_BASE_E");
		RESOURCE_VALUE_BASE_F = Get("RESOURCE_VALUE_BASE_F");
		TIPS_DISPLAY_TIME = Get("TIPS_DISPLAY_TIME");
		CIVILIZATION_DISPLAY_TIME = Get("CIVILIZATION_DISPLAY_TIME");
		HIGH_RARITY_HERO_LEVEL = Get("HIGH_RARITY_HERO_LEVEL");
		TUTORIAL_FIRST_BUILD_POSITION_X = Get("TUTORIAL_FIRST_BUILD_POSITION_X");
		TUTORIAL_FIRST_BUILD_POSITION_Y = Get("TUTORIAL_FIRST_BUILD_POSITION_Y");
		TUTORIAL_BATTLE_BUILDING_TIME_RATE = Get("TUTORIAL_BATTLE_BUILDING_TIME_RATE");
		TUTORIAL_CITY_BUILDING_TIME_RATE = Get("TUTORIAL_CITY_BUILDING_TIME_RATE");
		CITY_TUTORIAL_ID = Get("CITY_TUTORIAL_ID");
		TECHNOLOGY_TUTORIAL_ID = Get("TECHNOLOGY_TUTORIAL_ID");
		FIRST_BATTLE_TUTORIAL_ID = Get("FIRST_BATTLE_TUTORIAL_ID");
		INITIAL_SOLDIER_ID = Get("INITIAL_SOLDIER_ID");
		INFORMATION_SUMMARY_LOAD_NUMBER = Get("INFORMATION_SUMMARY_LOAD_NUMBER");
		// These two fallbacks are 0 and 1. Because 0 is a legal fallback here, a caller reading 0
		// cannot tell whether the row was missing or stored zero.
		BATTLE_UNIT_ATTACKED_EYESIGHT_EXTENT = Get("BATTLE_UNIT_ATTACKED_EYESIGHT_EXTENT",0);
		BATTLE_BUILDING_ATTACKED_EYESIGHT_EXTENT = Get("BATTLE_BUILDING_ATTACKED_EYESIGHT_EXTENT",1);
		SECRET_BOX_RARITY_SUPER_RARE = Get("SECRET_BOX_RARITY_SUPER_RARE");
		SECRET_BOX_RARITY_RARE_PLUS = Get("SECRET_BOX_RARITY_RARE_PLUS");
		SECRET_BOX_RARITY_RARE = Get("SECRET_BOX_RARITY_RARE");
		SECRET_BOX_ANIMATION_HEROS_DEFAULT_NUM = Get("SECRET_BOX_ANIMATION_HEROS_DEFAULT_NUM");
		// The three campaign penalty keys are required and are the last lookups. A missing one
		// therefore fails construction only after every earlier lookup has succeeded.
		CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_01 = Get("CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_01");
		CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_02 = Get("CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_02");
		CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_03 = Get("CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_03");

	}

	
	/// <summary>
	/// Each property below has a private setter and is assigned only in the constructor, so callers
	/// see fixed values for the life of the instance. Declaration order differs from assignment
	/// order, which changes nothing because every assignment completes before the constructor
	/// returns.
	/// </summary>
	public int COST_DECK_ENABLE_PAGE { get; private set; }

	public int COST_PENALTY_COEFFICIENT_UNIQUE_SOLDIER { get; private set; }

	public int MAX_DECK_ENABLE_PAGE { get; private set; }

	public int EXPLORE_BASE_RATE { get; private set; }

	public int EXPLORE_BE_FRIEND_AT_RATE { get; private set; }

	public int EXPLORE_AMOUNT_RATE { get; private set; }

	public int EXPLORED_AMOUNT_RATE { get; private set; }

	public int MAX_EXPLORE_AMOUNT { get; private set; }

	public int RESOURCE_CONTRIBUTION_WOOD_PROPORTION { get; private set; }

	public int RESOURCE_CONTRIBUTION_FOOD_PROPORTION { get; private set; }

	public int RESOURCE_CONTRIBUTION_GOLD_PROPORTION { get; private set; }

	public int RESOURCE_CONTRIBUTION_STONE_PROPORTION { get; private set; }

	public int RESOURCE_CONTRIBUTION_AMOUNT { get; private set; }

	public int RESOURCE_CONTRIBUTION_NEXT_AMOUNT { get; private set; }

	public int RESOURCE_CONTRIBUTION_PUSH_SECOND { get; private set; }

	public int MARKETPLACE_GIVING_MIN_LOT { get; private set; }

	public int MAX_MESSAGE_NUMBER { get; private set; }

	public int ALLIANCE_SCOUT_PER_PAGE { get; private set; }

	public int ALLIANCE_SCOUT_OPEN_INTERVAL { get; private set; }

	public int ALLIANCE_MEMBER_ASSIST_INTERVAL { get; private set; }

	public int ALLIANCE_MEMBER_ASSIST_RESOURCE { get; private set; }

	public int ALLIANCE_TRANSFER_LOCK_INTERVAL { get; private set; }

	public int ALLIANCE_NAME_CHANGE_INTERVAL { get; private set; }

	public int ALLIANCE_REVENGE_TIME_LIMIT { get; private set; }

	public int ALLIANCE_REVENGE_LIST_LIMIT { get; private set; }

	public int ALLIANCE_PERSON_REVENGE_LIMIT { get; private set; }

	public int ALLIANCE_SCOUT_MAX_NUMBER { get; private set; }

	public int COUNTRY_M_ID_DEFAULT { get; private set; }

	public int TIRE_GOLD_WIN_CONSECUTIVE_AMOUNT { get; private set; }

	public int ASYNC_UNLOCK_SCENARIO_NUMBER { get; private set; }

	public int ASYNC_CHANGE_BASE_COST { get; private set; }

	public int SNS_SHARE_SECRET_BOX_RATE { get; private set; }

	public int SNS_SHARE_FIRST_LOGIN_RATE { get; private set; }

	public int SNS_SHARE_CAMPAIGN_RATE { get; private set; }

	public int SNS_SHARE_BATTLE_DIVISON_UP { get; private set; }

	public int SNS_SHARE_AGE_MAX_RATE { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_HERO_HP { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_HERO_ATK { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_HERO_DEF_MELEE { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_HERO_DEF_RANGED { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_HERO_SKILL { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_HP { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_MELEE { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_RANGED { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK_RANGE { get; private set; }

	public int RECOMMEND_DECK_COEFFICIENT_SOLDIER_SPEED { get; private set; }

	public int MERGE_BONUS_COEFFICIENT_GREAT { get; private set; }

	public int MERGE_BONUS_COEFFICIENT_ULTIMATE { get; private set; }

	public int BUILDING_APPEARANCE_CHANGE_RATE { get; private set; }

	public int BATTLE_BUILDING_AMOUNT { get; private set; }

	public int BATTLE_WEAPON_AMOUNT { get; private set; }

	public int BATTLE_RESOURCE_AMOUNT { get; private set; }

	public int BATTLE_RESOURCE_FIRST_AMOUNT { get; private set; }

	public int BATTLE_RESOURCE_SET_INTERVAL { get; private set; }

	public int BATTLE_RESOURCE_START_VALUE { get; private set; }

	public int BATTLE_RESOURCE_GET_LIMIT { get; private set; }

	public int BATTLE_RESOURCE_GET_BASE { get; private set; }

	public int BATTLE_RESOURCE_GET_BASE_ADD_INTERVAL { get; private set; }

	public int BATTLE_RESOURCE_GET_WAIT_TIME { get; private set; }

	public int BATTLE_RECOVERY_BR_RATE { get; private set; }

	public int BATTLE_RECOVERY_WEAPON_BR_RATE { get; private set; }

	public int BATTLE_RECOVERY_TIME_RATE { get; private set; }

	public int BATTLE_WORKER_MOVE_SPEED { get; private set; }

	public int BATTLE_WORKER_MOVE_SPEED_BUILD { get; private set; }

	public int BATTLE_WORKER_BATTLERESOURCE_AMOUNT { get; private set; }

	public int BATTLE_WORKER_INTERVAL { get; private set; }

	public int BATTLE_EYESIGHT_EXTENT { get; private set; }

	public int BATTLE_WORKER_FIRST_INTERVAL { get; private set; }

	public int BATTLE_BUILDING_HP_RATE { get; private set; }

	public int BATTLE_UNLOCK_AUTO_MODE_SCENARIO { get; private set; }

	public int BATTLE_HERO_EYESIGHT_OPEN_RADIUS { get; private set; }

	public int BATTLE_ROB_START_TIER { get; private set; }

	public int BATTLE_ROB_LIMIT_DAY { get; private set; }

	public int BATTLE_ROB_INTERVAL_MIN { get; private set; }

	public int BATTLE_ROB_INTERVAL_MAX { get; private set; }

	public int BATTLE_ROB_REQUEST_POLLING_INTERVAL { get; private set; }

	public int HERO_SELL_CALC_B { get; private set; }

	public int HERO_SELL_CALC_C { get; private set; }

	public int HERO_SELL_CALC_F { get; private set; }

	public int HERO_SELL_CALC_H { get; private set; }

	public int SHOP_RESOURCE_RATE { get; private set; }

	public int GEM_VALUE_SEGM_A { get; private set; }

	public int GEM_VALUE_SEGM_B { get; private set; }

	public int GEM_VALUE_SEGM_C { get; private set; }

	public int GEM_VALUE_SEGM_D { get; private set; }

	public int GEM_VALUE_BASE_P { get; private set; }

	public int GEM_VALUE_BASE_Q { get; private set; }

	public int GEM_VALUE_BASE_R { get; private set; }

	public int GEM_VALUE_BASE_S { get; private set; }

	public int RESOURCE_VALUE_SEGM_A { get; private set; }

	public int RESOURCE_VALUE_SEGM_B { get; private set; }

	public int RESOURCE_VALUE_SEGM_C { get; private set; }

	public int RESOURCE_VALUE_SEGM_D { get; private set; }

	public int RESOURCE_VALUE_SEGM_E { get; private set; }

	public int RESOURCE_VALUE_SEGM_F { get; private set; }

	public int RESOURCE_VALUE_BASE_A { get; private set; }

	public int RESOURCE_VALUE_BASE_B { get; private set; }

	public int RESOURCE_VALUE_BASE_C { get; private set; }

	public int RESOURCE_VALUE_BASE_D { get; private set; }

	public int RESOURCE_VALUE_BASE_E { get; private set; }

	public int RESOURCE_VALUE_BASE_F { get; private set; }

	public int TIPS_DISPLAY_TIME { get; private set; }

	public int CIVILIZATION_DISPLAY_TIME { get; private set; }

	public int HIGH_RARITY_HERO_LEVEL { get; private set; }

	public int TUTORIAL_FIRST_BUILD_POSITION_X { get; private set; }

	public int TUTORIAL_FIRST_BUILD_POSITION_Y { get; private set; }

	public int TUTORIAL_BATTLE_BUILDING_TIME_RATE { get; private set; }

	public int TUTORIAL_CITY_BUILDING_TIME_RATE { get; private set; }

	public int CITY_TUTORIAL_ID { get; private set; }

	public int TECHNOLOGY_TUTORIAL_ID { get; private set; }

	public int FIRST_BATTLE_TUTORIAL_ID { get; private set; }

	public int INITIAL_SOLDIER_ID { get; private set; }

	public int INFORMATION_SUMMARY_LOAD_NUMBER { get; private set; }

	public int BATTLE_UNIT_ATTACKED_EYESIGHT_EXTENT { get; private set; }

	public int BATTLE_BUILDING_ATTACKED_EYESIGHT_EXTENT { get; private set; }

	public int SECRET_BOX_RARITY_SUPER_RARE { get; private set; }

	public int SECRET_BOX_RARITY_RARE_PLUS { get; private set; }

	public int SECRET_BOX_RARITY_RARE { get; private set; }

	public int SECRET_BOX_ANIMATION_HEROS_DEFAULT_NUM { get; private set; }

	public int CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_01 { get; private set; }

	public int CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_02 { get; private set; }

	public int CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_03 { get; private set; }

	
	/// <summary>
	/// Returns constant_value from the first row whose constant_key equals key and is used for
	/// required keys. If the table holds duplicate keys, the earliest row in load order wins and
	/// the rest are ignored.
	/// </summary>
	public int Get(string key)
	{
	    var target = constantMasters.FirstOrDefault(t => t.constant_key == key);
	    // FirstOrDefault gives null when no row matches, which also happens when the loaded array
	    // is empty; that null is the only signal for a missing constant.
	    if(target == null)
	    {
	        // Throws the base Exception type with the key in the message, so callers cannot catch
	        // a narrower type. Raised inside the constructor, it aborts construction.
	        throw new Exception(string.Format("could not find constant master for key: {0}",key));
	    }
		// Repeats the same search from the start of the array, so it reaches the same first match
		// as target and returns that row's value.
		return constantMasters.FirstOrDefault(t=>t.constant_key == key).constant_value;
	}
	
	
	/// <summary>
	/// Performs the same lookup as Get(string), but a missing key returns defaultValue instead of
	/// throwing. For example, Get("X", 7) returns 7 when no row has key X and the stored value when
	/// one does.
	/// </summary>
	public int Get(string key, int defaultValue)
	{
	    var target = constantMasters.FirstOrDefault(t => t.constant_key == key);
	    if(target == null)
	    {
	        // The default is returned only when no row matches; a row whose value equals zero or
	        // anything else is still returned as stored.
	        return defaultValue;
	    }
		// Same second search as in the required overload; it yields the value of the first
		// matching row found above.
		return constantMasters.FirstOrDefault(t=>t.constant_key == key).constant_value;
	}
}
