namespace Sisters
{
    /// <summary>
    /// 戦闘スキルタイプ.
    /// </summary>
    public enum SkillTargetType
    {
        /// <summary>
        /// 味方歩兵への付与.
        /// </summary>
        player_battalion = 101,

        /// <summary>
        /// 味方建築物への付与.
        /// </summary>
        player_building = 102,

        /// <summary>
        /// 味方攻城兵器への付与.
        /// </summary>
        player_weapon = 103,

        /// <summary>
        /// 敵歩兵への付与.
        /// </summary>
        enemy_battalion = 201,

        /// <summary>
        /// 敵建築物への付与.
        /// </summary>
        enemy_building = 202,

        /// <summary>
        /// 敵攻城兵器への付与.
        /// </summary>
        enemy_weapon = 203,

        /// <summary>
        /// 味方歩兵全員への付与.
        /// </summary>
        all_player_battalion = 301,

        /// <summary>
        /// 味方建築物全員への付与.
        /// </summary>
        all_player_building = 302,

        /// <summary>
        /// 味方攻城兵器全員への付与.
        /// </summary>
        all_player_weapon = 303,

        /// <summary>
        /// 敵歩兵全員への付与.
        /// </summary>
        all_enemy_battalion = 401,

        /// <summary>
        /// 敵建築物全員への付与.
        /// </summary>
        all_enemy_building = 402,

        /// <summary>
        /// 敵攻城兵器全員への付与.
        /// </summary>
        all_enemy_weapon = 403
    }
}
