/*
 * Exposes game-wide tuning constants as read-only int properties, grouped by name prefix: deck,
 * explore, resource contribution, marketplace, message, alliance, country, tier, async, SNS
 * sharing, recommended-deck and merge coefficients, battle, hero selling, gem and resource value
 * tables, display times, tutorial, secret box and campaign reward. Each value is read through its
 * own property. No member takes an argument or has a setter, so the interface gives callers no way
 * to change a value. Every member is an int, so callers never get a fractional value from it.
 */
namespace DataStorage
{
    public interface IConstantMasterRepository
    {
        int COST_DECK_ENABLE_PAGE { get; }
        int COST_PENALTY_COEFFICIENT_UNIQUE_SOLDIER { get; }
        int MAX_DECK_ENABLE_PAGE { get; }
        /// <summary>
        /// The interface links the explore rates to MAX_EXPLORE_AMOUNT only by name prefix and
        /// enforces no cap, so any clamping against the maximum has to happen where the values are
        /// used.
        /// </summary>
        int EXPLORE_BASE_RATE { get; }
        int EXPLORE_BE_FRIEND_AT_RATE { get; }
        int EXPLORE_AMOUNT_RATE { get; }
        int EXPLORED_AMOUNT_RATE { get; }
        int MAX_EXPLORE_AMOUNT { get; }
        /// <summary>
        /// There are four proportion members, one each for wood, food, gold and stone, and nothing
        /// here requires them to add up to any particular total.
        /// </summary>
        int RESOURCE_CONTRIBUTION_WOOD_PROPORTION{ get; }
        int RESOURCE_CONTRIBUTION_FOOD_PROPORTION { get; }
        int RESOURCE_CONTRIBUTION_GOLD_PROPORTION { get; }
        int RESOURCE_CONTRIBUTION_STONE_PROPORTION { get; }
        int RESOURCE_CONTRIBUTION_AMOUNT{ get; }
        int RESOURCE_CONTRIBUTION_NEXT_AMOUNT { get; }
        int RESOURCE_CONTRIBUTION_PUSH_SECOND { get; }
        int MARKETPLACE_GIVING_MIN_LOT { get; }
        int MAX_MESSAGE_NUMBER { get; }
        /// <summary>
        /// Alliance intervals and limits come back as bare ints with no unit in the type, so a
        /// caller comparing them with times must already know the unit the data uses.
        /// </summary>
        int ALLIANCE_SCOUT_PER_PAGE { get; }
        int ALLIANCE_SCOUT_OPEN_INTERVAL { get; }
        int ALLIANCE_MEMBER_ASSIST_INTERVAL { get; }
        int ALLIANCE_MEMBER_ASSIST_RESOURCE { get; }
        int ALLIANCE_TRANSFER_LOCK_INTERVAL { get; }
        int ALLIANCE_NAME_CHANGE_INTERVAL { get; }
        int ALLIANCE_REVENGE_TIME_LIMIT { get; }
        int ALLIANCE_REVENGE_LIST_LIMIT { get; }
        int ALLIANCE_PERSON_REVENGE_LIMIT { get; }
        int ALLIANCE_SCOUT_MAX_NUMBER { get; }
        int COUNTRY_M_ID_DEFAULT { get; }
        int TIRE_GOLD_WIN_CONSECUTIVE_AMOUNT { get; }
        int ASYNC_UNLOCK_SCENARIO_NUMBER{ get; }
        int ASYNC_CHANGE_BASE_COST{ get; }
        int SNS_SHARE_SECRET_BOX_RATE{ get; }
        int SNS_SHARE_FIRST_LOGIN_RATE{ get; }
        int SNS_SHARE_CAMPAIGN_RATE{ get; }
        int SNS_SHARE_BATTLE_DIVISON_UP{ get; }
        int SNS_SHARE_AGE_MAX_RATE{ get; }
        /// <summary>
        /// The interface declares five hero coefficients and six soldier coefficients. The soldier
        /// HP, ATK, melee and ranged defence and speed names also appear on
        /// IParameterMasterRepository, which is a separate interface, so implementing one does not
        /// satisfy the other.
        /// </summary>
        int RECOMMEND_DECK_COEFFICIENT_HERO_HP { get; }
        int RECOMMEND_DECK_COEFFICIENT_HERO_ATK { get; }
        int RECOMMEND_DECK_COEFFICIENT_HERO_DEF_MELEE { get; }
        int RECOMMEND_DECK_COEFFICIENT_HERO_DEF_RANGED { get; }
        int RECOMMEND_DECK_COEFFICIENT_HERO_SKILL { get; }
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_HP { get; }
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK { get; }
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_MELEE { get; }
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_DEF_RANGED { get; }
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_ATK_RANGE { get; }
        int RECOMMEND_DECK_COEFFICIENT_SOLDIER_SPEED { get; }
        int MERGE_BONUS_COEFFICIENT_GREAT { get; }
        int MERGE_BONUS_COEFFICIENT_ULTIMATE { get; }
        int BUILDING_APPEARANCE_CHANGE_RATE { get; }
        int BATTLE_BUILDING_AMOUNT { get; }
        int BATTLE_WEAPON_AMOUNT { get; }
        int BATTLE_RESOURCE_AMOUNT { get; }
        int BATTLE_RESOURCE_FIRST_AMOUNT { get; }
        int BATTLE_RESOURCE_SET_INTERVAL { get; }
        int BATTLE_RESOURCE_START_VALUE { get; }
        int BATTLE_RESOURCE_GET_LIMIT { get; }
        int BATTLE_RESOURCE_GET_BASE { get; }
        int BATTLE_RESOURCE_GET_BASE_ADD_INTERVAL { get; }
        int BATTLE_RESOURCE_GET_WAIT_TIME { get; }
        int BATTLE_RECOVERY_BR_RATE { get; }
        int BATTLE_RECOVERY_WEAPON_BR_RATE { get; }
        int BATTLE_RECOVERY_TIME_RATE { get; }
        int BATTLE_WORKER_MOVE_SPEED { get; }
        int BATTLE_WORKER_MOVE_SPEED_BUILD { get; }
        int BATTLE_WORKER_BATTLERESOURCE_AMOUNT { get; }
        int BATTLE_WORKER_INTERVAL { get; }
        int BATTLE_EYESIGHT_EXTENT { get; }
        int BATTLE_WORKER_FIRST_INTERVAL { get; }
        int BATTLE_BUILDING_HP_RATE{ get; }
        int BATTLE_UNLOCK_AUTO_MODE_SCENARIO { get; }
        int BATTLE_HERO_EYESIGHT_OPEN_RADIUS { get; }
        int BATTLE_ROB_START_TIER{ get; }
        int BATTLE_ROB_LIMIT_DAY{ get; }
        /// <summary>
        /// MIN and MAX are separate getters, and nothing here guarantees that MIN does not exceed
        /// MAX. Code that picks a value between them relies on the data.
        /// </summary>
        int BATTLE_ROB_INTERVAL_MIN{ get; }
        int BATTLE_ROB_INTERVAL_MAX{ get; }
        int BATTLE_ROB_REQUEST_POLLING_INTERVAL{ get; }
        /// <summary>
        /// Only the B, C, F and H calculation inputs are declared for hero selling.
        /// </summary>
        int HERO_SELL_CALC_B { get; }
        int HERO_SELL_CALC_C { get; }
        int HERO_SELL_CALC_F { get; }
        int HERO_SELL_CALC_H { get; }
        int SHOP_RESOURCE_RATE { get; }
        /// <summary>
        /// The gem table has four segment members lettered A to D and four base members lettered P
        /// to S. The resource table below uses six of each, both lettered A to F.
        /// </summary>
        int GEM_VALUE_SEGM_A { get; }
        int GEM_VALUE_SEGM_B { get; }
        int GEM_VALUE_SEGM_C { get; }
        int GEM_VALUE_SEGM_D { get; }
        int GEM_VALUE_BASE_P { get; }
        int GEM_VALUE_BASE_Q { get; }
        int GEM_VALUE_BASE_R { get; }
        int GEM_VALUE_BASE_S { get; }
        int RESOURCE_VALUE_SEGM_A { get; }
        int RESOURCE_VALUE_SEGM_B { get; }
        int RESOURCE_VALUE_SEGM_C { get; }
        int RESOURCE_VALUE_SEGM_D { get; }
        int RESOURCE_VALUE_SEGM_E { get; }
        int RESOURCE_VALUE_SEGM_F { get; }
        int RESOURCE_VALUE_BASE_A { get; }
        int RESOURCE_VALUE_BASE_B { get; }
        int RESOURCE_VALUE_BASE_C { get; }
        int RESOURCE_VALUE_BASE_D { get; }
        int RESOURCE_VALUE_BASE_E { get; }
        int RESOURCE_VALUE_BASE_F { get; }
        int TIPS_DISPLAY_TIME { get; }
        int CIVILIZATION_DISPLAY_TIME { get; }
        int HIGH_RARITY_HERO_LEVEL { get; }
        /// <summary>
        /// The first tutorial build position is split into separate X and Y ints, which the caller
        /// combines itself.
        /// </summary>
        int TUTORIAL_FIRST_BUILD_POSITION_X { get; }
        int TUTORIAL_FIRST_BUILD_POSITION_Y { get; }
        int TUTORIAL_BATTLE_BUILDING_TIME_RATE { get; }
        int TUTORIAL_CITY_BUILDING_TIME_RATE { get; }
        int CITY_TUTORIAL_ID { get; }
        int TECHNOLOGY_TUTORIAL_ID { get; }
        int FIRST_BATTLE_TUTORIAL_ID { get; }
        int INITIAL_SOLDIER_ID { get; }
        int INFORMATION_SUMMARY_LOAD_NUMBER { get; }
        int BATTLE_UNIT_ATTACKED_EYESIGHT_EXTENT { get; }
        int BATTLE_BUILDING_ATTACKED_EYESIGHT_EXTENT { get; }
        /// <summary>
        /// Three secret box rarity members are declared: super rare, rare plus and rare.
        /// </summary>
        int SECRET_BOX_RARITY_SUPER_RARE { get; }
        int SECRET_BOX_RARITY_RARE_PLUS { get; }
        int SECRET_BOX_RARITY_RARE { get; }
        int SECRET_BOX_ANIMATION_HEROS_DEFAULT_NUM { get; }
        /// <summary>
        /// Three age-difference penalty members are declared, numbered 01 to 03.
        /// </summary>
        int CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_01 { get; }
        int CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_02 { get; }
        int CAMPAIGN_REWARD_RESOURCE_PENALTY_AGE_DIFFERENCE_03 { get; }

    }
}
