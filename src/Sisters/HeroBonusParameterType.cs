namespace Sisters
{
    /// <summary>
    /// These values line up with SoldierAbilityType for 1 to 5 and 10, so converting between them
    /// keeps the same number.
    /// </summary>
    public enum HeroBonusParameterType
    {
        /// <summary>
        /// 値が存在しない場合.
        /// </summary>
        none = 0,

        /// <summary>
        /// ヒットポイント.
        /// </summary>
        hp = 1,

        /// <summary>
        /// 攻撃力.
        /// </summary>
        attack_power = 2,

        /// <summary>
        /// 守護力.
        /// </summary>
        defense_power = 3,

        /// <summary>
        /// 遠距離攻撃に対する守護力.
        /// </summary>
        range_defense_power = 4,

        /// <summary>
        /// 攻撃速度、攻撃間隔(1秒間に行う攻撃の回数)
        /// </summary>
        attack_speed = 5,

        /// <summary>
        /// 移動速度.
        /// </summary>
        move_speed = 10
    }
}
