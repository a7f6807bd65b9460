namespace Sisters
{
    /// <summary>
    /// 文明効果の適用対象..
    /// </summary>
    /// <remarks>
    /// 桁割り振り: 1XXX.
    /// </remarks>
    public enum CivilizationEffectTarget
    {
        /// <summary>
        /// 英雄スキル.
        /// </summary>
        hero_skill = 1001,

        /// <summary>
        /// 兵種能力.
        /// </summary>
        battle_soldier = 1002,

        /// <summary>
        /// 要塞パラメータ.
        /// </summary>
        battle_building = 1003,

        /// <summary>
        /// 兵器パラメータ.
        /// </summary>
        battle_weapon = 1004
    }
}
