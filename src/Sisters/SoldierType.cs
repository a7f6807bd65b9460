namespace Sisters
{
    /// <summary>
    /// 兵種種別.
    /// </summary>
    public enum SoldierType
    {
        /// <summary>
        /// 無し.
        /// </summary>
        none = 0,

        /// <summary>
        /// 民兵.
        /// </summary>
        militia = 10,

        /// <summary>
        /// 槍兵.
        /// </summary>
        spear_man = 20,

        /// <summary>
        /// 斥候.
        /// </summary>
        scout = 30,

        /// <summary>
        /// 騎兵.
        /// </summary>
        cavalry = 40,

        /// <summary>
        /// 弓兵.
        /// </summary>
        archer = 50,

        /// <summary>
        /// ロングボウ兵.
        /// </summary>
        longbow_man = 100,

        /// <summary>
        /// 青塗り戦士.
        /// </summary>
        woad_raider = 110,

        /// <summary>
        /// クロスボウ兵.
        /// </summary>
        crossbow_man = 120,

        /// <summary>
        /// 投擲兵.
        /// </summary>
        throwing_axeman = 130,

        /// <summary>
        /// タルカン.
        /// </summary>
        tarkan = 140,

        /// <summary>
        /// 侍.
        /// </summary>
        samurai = 150,

        /// <summary>
        /// マムルーク兵.
        /// </summary>
        mameluke = 160,
        /// <summary>
        /// Soldiers that belong to one civilization start at 100 and go up in steps of 10.
        /// </summary>
        berserk = 170
    }
}
