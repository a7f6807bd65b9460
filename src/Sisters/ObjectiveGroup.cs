/*
 * Objective groups are coded in numeric bands: 1–8 civilization choice, 101–203 gather and get
 * triggers, 1001–1008 age limits, 1200–1243 technology unlocks, 1301–1620 city building,
 * harvesting and training, 1701–1708 civilization levels, then 5001 upward for battles, alliances,
 * campaigns and person progress. The per-civilization blocks (1–8, 1001–1008, 1701–1708) share one
 * order, Britons, Celts, Huns, Vikings, Franks, Saracens, Chinese, Japanese, which is not
 * CivilizationType's: CivilizationType.HUNS is 5, but trigger_select_huns is 3 and value 5 here is
 * trigger_select_franks, so a plain numeric cast between the two maps civilizations wrongly.
 */
namespace Sisters
{
    /// <summary>
    /// 目標グループ.
    /// </summary>
    public enum ObjectiveGroup
    {
        /// <summary>
        /// 契約承認で文明(ブリトン)を選んだ.
        /// </summary>
        trigger_select_britons = 1,

        /// <summary>
        /// 契約承認で文明(ケルト)を選んだ.
        /// </summary>
        trigger_select_celts = 2,

        /// <summary>
        /// 契約承認で文明(フン)を選んだ.
        /// </summary>
        trigger_select_huns = 3,

        /// <summary>
        /// 契約承認で文明(バイキング)を選んだ.
        /// </summary>
        trigger_select_vikings = 4,

        /// <summary>
        /// 契約承認で文明(フランク)を選んだ.
        /// </summary>
        trigger_select_franks = 5,

        /// <summary>
        /// 契約承認で文明(サラセン)を選んだ.
        /// </summary>
        trigger_select_saracens = 6,

        /// <summary>
        /// 契約承認で文明(中国)を選んだ.
        /// </summary>
        trigger_select_chinese = 7,

        /// <summary>
        /// 契約承認で文明(日本)を選んだ.
        /// </summary>
        trigger_select_japanese = 8,

        /// <summary>
        /// The gather triggers run food, wood, stone, gold (101–104), and this order is not the
        /// harvest_ block's at 1501–1504.
        /// </summary>
        trigger_harvest_food = 101,
        trigger_harvest_wood = 102,
        trigger_harvest_stone = 103,
        trigger_harvest_gold = 104,
        /// <summary>
        /// Soldier get triggers use 201–203 in the order cavalry, spearman, archer.
        /// </summary>
        trigger_get_cavalry = 201,
        trigger_get_spearman = 202,
        trigger_get_archer = 203,

        /// <summary>
        /// 文明(ブリトン)の時代リミット.
        /// </summary>
        increase_age_britons = 1001,

        /// <summary>
        /// 文明(ケルト)の時代リミット.
        /// </summary>
        increase_age_celts = 1002,

        /// <summary>
        /// 文明(フン)の時代リミット.
        /// </summary>
        increase_age_huns = 1003,

        /// <summary>
        /// 文明(バイキング)の時代リミット.
        /// </summary>
        increase_age_vikings = 1004,

        /// <summary>
        /// 文明(フランク)の時代リミット.
        /// </summary>
        increase_age_franks = 1005,

        /// <summary>
        /// 文明(サラセン)の時代リミット.
        /// </summary>
        increase_age_saracens = 1006,

        /// <summary>
        /// 文明(中国)の時代リミット.
        /// </summary>
        increase_age_chinese = 1007,

        /// <summary>
        /// 文明(日本)の時代リミット.
        /// </summary>
        increase_age_japanese = 1008,
        /// <summary>
        /// Each unlock_technology_N equals 1200 + N, e.g. unlock_technology_25 = 1225. Not every N
        /// in 20–43 has a member, so a value built as 1200 + N may not be defined.
        /// </summary>
        unlock_technology = 1200,
        unlock_technology_20 = 1220,
        unlock_technology_22 = 1222,
        unlock_technology_23 = 1223,
        unlock_technology_25 = 1225,
        unlock_technology_26 = 1226,
        unlock_technology_28 = 1228,
        unlock_technology_29 = 1229,
        unlock_technology_31 = 1231,
        unlock_technology_32 = 1232,
        unlock_technology_34 = 1234,
        unlock_technology_35 = 1235,
        unlock_technology_37 = 1237,
        unlock_technology_38 = 1238,
        unlock_technology_40 = 1240,
        unlock_technology_41 = 1241,
        unlock_technology_43 = 1243,
        /// <summary>
        /// The build order is spearman 1301, cavalry 1302, archer 1303, with the embassy set apart
        /// at 1311.
        /// </summary>
        build_produce_soldier_spearman = 1301,
        build_produce_soldier_cavalry = 1302,
        build_produce_soldier_archer = 1303,
        build_embassy = 1311,
        /// <summary>
        /// The 14xx upgrades split by tens digit: 140x soldier buildings (militia 1401 to archer
        /// 1404), 141x resource buildings (food, wood, stone, gold as 1411–1414), 142x pools.
        /// </summary>
        build_upgrade_produce_soldier_militia = 1401,
        build_upgrade_produce_soldier_spearman = 1402,
        build_upgrade_produce_soldier_cavalry = 1403,
        build_upgrade_produce_soldier_archer = 1404,
        build_upgrade_produce_resource_food = 1411,
        build_upgrade_produce_resource_wood = 1412,
        build_upgrade_produce_resource_stone = 1413,
        build_upgrade_produce_resource_gold = 1414,
        build_upgrade_pool_resource = 1421,
        build_upgrade_pool_soldier = 1422,
        /// <summary>
        /// Here gold is 1503 and stone 1504, the reverse of 1413/1414 and of 103/104, so the same
        /// ones digit does not name the same resource: 1413 is stone, while 1503 is gold.
        /// </summary>
        harvest_food = 1501,
        harvest_wood = 1502,
        harvest_gold = 1503,
        harvest_stone = 1504,
        /// <summary>
        /// Training starts at offset 0 and uses a third soldier order: archer 1600, spearman 1601,
        /// cavalry 1602.
        /// </summary>
        produce_soldier_archer = 1600,
        produce_soldier_spearman = 1601,
        produce_soldier_cavalry = 1602,
        /// <summary>
        /// These share the 16xx band with training but sit at 1610, 1611 and 1620, so they are not
        /// part of the 1600–1602 sequence.
        /// </summary>
        civ_lv5 = 1610,
        civ_age2 = 1611,
        build_produce_resource_food = 1620,

        /// <summary>
        /// 文明(ブリトン).
        /// </summary>
        increase_civilization_level_britons = 1701,

        /// <summary>
        /// 文明(ケルト).
        /// </summary>
        increase_civilization_level_celts = 1702,

        /// <summary>
        /// 文明(フン).
        /// </summary>
        increase_civilization_level_huns = 1703,

        /// <summary>
        /// 文明(バイキング).
        /// </summary>
        increase_civilization_level_vikings = 1704,

        /// <summary>
        /// 文明(フランク).
        /// </summary>
        increase_civilization_level_franks = 1705,

        /// <summary>
        /// 文明(サラセン).
        /// </summary>
        increase_civilization_level_saracens = 1706,

        /// <summary>
        /// 文明(中国).
        /// </summary>
        increase_civilization_level_chinese = 1707,

        /// <summary>
        /// 文明(日本).
        /// </summary>
        increase_civilization_level_japanese = 1708,
        /// <summary>
        /// Unlock triggers for the async battle and merge items take 5001 and 5051.
        /// </summary>
        trigger_unlock_async_battle = 5001,
        trigger_get_mergeitem = 5051,

        /// <summary>
        /// The 6001 and 6002 values are for deck saving and enchant merging.
        /// </summary>
        save_deck = 6001,
        merge_enchant = 6002,
        /// <summary>
        /// Alliance objectives run 6101–6106; no member holds 6105.
        /// </summary>
        alliance_join = 6101,
        alliance_send_bbs_message = 6102,
        contribute_to_alliance = 6103,
        assist_alliance_member = 6104,
        alliance_find_treasure = 6106,
        /// <summary>
        /// 6200 marks the easy scenario clear, and 6210 holds save_deck_archer on its own.
        /// </summary>
        campaign_scenario_clear_easy = 6200,

        save_deck_archer = 6210,
        /// <summary>
        /// Easy category clears are 6300 + N for N from 1 to 15, e.g.
        /// campaign_category_clear_easy_7 = 6307.
        /// </summary>
        campaign_category_clear_easy_1 = 6301,
        campaign_category_clear_easy_2 = 6302,
        campaign_category_clear_easy_3 = 6303,
        campaign_category_clear_easy_4 = 6304,
        campaign_category_clear_easy_5 = 6305,
        campaign_category_clear_easy_6 = 6306,
        campaign_category_clear_easy_7 = 6307,
        campaign_category_clear_easy_8 = 6308,
        campaign_category_clear_easy_9 = 6309,
        campaign_category_clear_easy_10 = 6310,
        campaign_category_clear_easy_11 = 6311,
        campaign_category_clear_easy_12 = 6312,
        campaign_category_clear_easy_13 = 6313,
        campaign_category_clear_easy_14 = 6314,
        campaign_category_clear_easy_15 = 6315,
        /// <summary>
        /// Normal category clears are 6320 + N, so N up to 15 stays below the hard block.
        /// </summary>
        campaign_category_clear_normal_1 = 6321,
        campaign_category_clear_normal_2 = 6322,
        campaign_category_clear_normal_3 = 6323,
        campaign_category_clear_normal_4 = 6324,
        campaign_category_clear_normal_5 = 6325,
        campaign_category_clear_normal_6 = 6326,
        campaign_category_clear_normal_7 = 6327,
        campaign_category_clear_normal_8 = 6328,
        campaign_category_clear_normal_9 = 6329,
        campaign_category_clear_normal_10 = 6330,
        campaign_category_clear_normal_11 = 6331,
        campaign_category_clear_normal_12 = 6332,
        campaign_category_clear_normal_13 = 6333,
        campaign_category_clear_normal_14 = 6334,
        campaign_category_clear_normal_15 = 6335,
        /// <summary>
        /// Hard category clears are 6340 + N, e.g. campaign_category_clear_hard_12 = 6352, ending
        /// at 6355.
        /// </summary>
        campaign_category_clear_hard_1 = 6341,
        campaign_category_clear_hard_2 = 6342,
        campaign_category_clear_hard_3 = 6343,
        campaign_category_clear_hard_4 = 6344,
        campaign_category_clear_hard_5 = 6345,
        campaign_category_clear_hard_6 = 6346,
        campaign_category_clear_hard_7 = 6347,
        campaign_category_clear_hard_8 = 6348,
        campaign_category_clear_hard_9 = 6349,
        campaign_category_clear_hard_10 = 6350,
        campaign_category_clear_hard_11 = 6351,
        campaign_category_clear_hard_12 = 6352,
        campaign_category_clear_hard_13 = 6353,
        campaign_category_clear_hard_14 = 6354,
        campaign_category_clear_hard_15 = 6355,
        /// <summary>
        /// Person progress objectives use 7001 and 7002.
        /// </summary>
        person_level_up = 7001,
        person_tier_class_up = 7002,
        /// <summary>
        /// The async battle objectives (8001, 8002) come before the in-battle ones at 8101–8105.
        /// </summary>
        async_battle_win = 8001,
        async_battle_play = 8002,
        battle_play = 8101,
        battle_structure_build = 8102,
        battle_enemy_structure_destroy = 8103,
        battle_siege_weapon_create = 8104,
        battle_kill_hero = 8105,
        /// <summary>
        /// The 9990–9997 block is separate: battle_async_win 9993 and async_battle_win 8001 are
        /// distinct values and distinct keys.
        /// </summary>
        building = 9990,
        social_have_friend = 9991,
        battle_siege_weapon_destroy = 9992,
        battle_async_win = 9993,
        troops_train_archers = 9994,
        troops_train_cavalry = 9995,
        troops_train_militia = 9996,
        troops_train_spearmen = 9997
    }
}
