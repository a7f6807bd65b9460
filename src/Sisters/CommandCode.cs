/*
 * Command identifiers are grouped in bands of ten, with a related variant taking the next free
 * value inside its band (city_build 20, city_build_item 21, city_build_money 22;
 * change_civilization 70, change_civilization_charged 71). destroy_expand_object uses 115, between
 * the 110 and 120 bands. The values run out of source order, so code must not rely on declaration
 * order. Values of 10000 and above are the debug commands, kept apart from the ordinary range.
 */
namespace Sisters
{
    /// <summary>
    /// 操作コマンドの識別子.
    /// </summary>
    public enum CommandCode
    {
        /// <summary>
        /// The three shorten-time commands for a building share the 10s band: 10 build, 11 raise
        /// level, 12 remove.
        /// </summary>
        building_shorten_time_build = 10,
        building_shorten_time_raise_level = 11,
        building_shorten_time_remove = 12,
        city_build = 20,
        city_build_item = 21,
        city_build_money = 22,
        buy_resource = 30,
        produce_soldier_shorten_time = 50,
        civilization_shorten_time = 60,
        change_civilization = 70,
        change_civilization_charged = 71,
        building_harvest = 80,
        building_raise_level = 90,
        building_cancel_raise_level = 100,
        building_cancel_build = 110,
        destroy_expand_object = 115,
        produce_soldier_start_training = 120,
        produce_soldier_stop_training = 130,
        civilization_increase_age = 140,
        building_cancel_remove = 160,
        unlock_technology = 170,
        building_move = 180,
        building_remove = 190,
        reduce_soldiers = 210,
        charge_soldiers = 220,
        change_building_exterior = 230,
        person_data = 240,
        update_tutorial_progress = 250,
        building_receive_civilization_exp = 260,
        produce_soldier_training_counter = 270,
        trade_resource = 280,
        /// <summary>
        /// Debug commands start at 10000 and step by 10.
        /// </summary>
        debug_add_money = 10000,
        debug_add_social_point = 10010,
        debug_add_civilization_point = 10020,
        debug_set_civilization_level = 10030,
        debug_set_civilization_exp = 10040,
        debug_add_resource_bonus = 10050
    }
}
