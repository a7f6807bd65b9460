namespace Sisters
{
    /// <summary>
    /// スキルを使用した時に現れるエフェクト種別.
    /// 種別によりTriggerスクリプトで制御する種類を選択する.
    /// </summary>
    public enum SkillStateChangeTarget
    {
        /// <summary>
        /// 攻撃力.
        /// </summary>
        attack_power = 100,

        /// <summary>
        /// 攻撃速度.
        /// </summary>
        attack_speed = 200,

        /// <summary>
        /// 防御力.
        /// </summary>
        defence = 300,

        /// <summary>
        /// 移動速度.
        /// </summary>
        move_speed = 400,

        /// <summary>
        /// 体力回復.
        /// </summary>
        repair_hp = 500,

        /// <summary>
        /// 無敵.
        /// </summary>
        invincible = 600,

        /// <summary>
        /// 離脱.
        /// </summary>
        escape = 700,

        /// <summary>
        /// スタン（気絶）.
        /// </summary>
        stun = 800,

        /// <summary>
        /// 行動停止.
        /// </summary>
        stop_moving = 900,

        /// <summary>
        /// 遅い.
        /// </summary>
        slow = 1000,

        /// <summary>
        /// 毒.
        /// </summary>
        poison = 1100,

        /// <summary>
        /// 無視開墾地.
        /// </summary>
        neglect_grassland_field = 1200,

        /// <summary>
        /// 無視浅瀬.
        /// </summary>
        neglect_ford_field = 1201,

        /// <summary>
        /// 無視川.
        /// </summary>
        neglect_river_field = 1202,

        /// <summary>
        /// 無視海.
        /// </summary>
        neglect_sea_field = 1203,

        /// <summary>
        /// 無視荒野.
        /// </summary>
        neglect_wasteland_field = 1204,

        /// <summary>
        /// 　無視砂漠.
        /// </summary>
        neglect_desert_field = 1205,

        /// <summary>
        /// 無視小丘.
        /// </summary>
        neglect_hill_field = 1206,

        /// <summary>
        /// 無視山.
        /// </summary>
        neglect_mount_field = 1207,

        /// <summary>
        /// 　無視森.
        /// </summary>
        neglect_forest_field = 1208,

        /// <summary>
        /// 混乱.
        /// </summary>
        confuse = 1300,

        /// <summary>
        /// 最後の一撃.
        /// </summary>
        final_strike = 1400,

        /// <summary>
        /// 免疫.
        /// </summary>
        immunity = 1500
    }
}
