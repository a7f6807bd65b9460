/*
 * Targets of a campaign source fall into three numeric bands: player targets 1–9, enemy targets
 * 101–108 and player debuff or siege targets 201–206.
 */
namespace Sisters
{
    /// <summary>
    /// キャンペーンの元になった情報の対象種別です.
    /// </summary>
    public enum CampaignTargetType
    {
        /// <summary>
        /// * 本拠地防衛隊
        /// </summary>
        player_garrison = 1,

        /// <summary>
        /// The first five player values and enemy values pair by adding 100 (player_squad 2 ↔
        /// enemy_squad 102) through siege workshop 7 ↔ 107.
        /// </summary>
        player_squad = 2,

        player_all_building = 3,

        player_battle_building = 4,

        player_front_line = 5,

        player_watch_tower = 6,

        player_siege_workshop = 7,

        player_resource = 8,

        player_resource_building = 9,

        enemy_garrison = 101,

        enemy_squad = 102,

        enemy_all_building = 103,

        enemy_battle_building = 104,

        enemy_front_line = 105,

        enemy_watch_tower = 106,

        enemy_siege_workshop = 107,

        /// <summary>
        /// The +100 pairing stops here: enemy_resource_building is 108, while
        /// player_resource_building is 9.
        /// </summary>
        enemy_resource_building = 108,

        /// <summary>
        /// As value 0, none is what default(CampaignTargetType) yields.
        /// </summary>
        none = 0,

        /// <summary>
        /// 首都塔デバフ.
        /// </summary>
        player_fog = 201,

        /// <summary>
        /// These follow player_fog 201 in steps of one, up to player_ram 206.
        /// </summary>
        player_weapon = 202,
        player_cannon = 203,
        player_mangonel = 204,
        player_scorpion = 205,
        player_ram = 206
    }
}
