namespace Sisters
{
    /// <summary>
    /// 研究技術の表示オブジェクトメッシュ種別です.
    /// </summary>
    /// <remarks>
    /// データベース上の列挙定数と値を統一している.
    /// </remarks>
    public enum TechnologyTileMesh
    {
        /// <summary>
        /// 空白.
        /// </summary>
        EMPTY = 0,

        /// <summary>
        /// 直線.
        /// </summary>
        STRAIGHT_HORIZONTAL = 1,

        /// <summary>
        /// 直線.
        /// </summary>
        STRAIGHT_VERTICAL = 2,

        /// <summary>
        /// 直線.
        /// </summary>
        STRAIGHT_VERTICAL_DOT = 3,

        /// <summary>
        /// 直線.
        /// </summary>
        STRAIGHT_VERTICAL_DOT_DOWN = 4,

        /// <summary>
        /// 直線.
        /// </summary>
        STRAIGHT_VERTICAL_DOT_UP = 5,

        /// <summary>
        /// 十字路.
        /// </summary>
        CROSS = 6,

        /// <summary>
        /// T字路.
        /// </summary>
        T_HORIZONTAL_DOWN = 7,

        /// <summary>
        /// T字路.
        /// </summary>
        T_HORIZONTAL_UP = 8,

        /// <summary>
        /// T字路.
        /// </summary>
        T_VERTICAL_LEFT = 9,

        /// <summary>
        /// T字路.
        /// </summary>
        T_VERTICAL_RIGHT = 10,

        /// <summary>
        /// L字.
        /// </summary>
        L_TOP_LEFT = 11,

        /// <summary>
        /// L字.
        /// </summary>
        L_TOP_RIGHT = 12,

        /// <summary>
        /// L字.
        /// </summary>
        L_BOTTOM_LEFT = 13,

        /// <summary>
        /// L字.
        /// </summary>
        L_BOTTOM_RIGHT = 14,

        /// <summary>
        /// 点.
        /// </summary>
        DOT = 15,

        /// <summary>
        /// 直線パイプ（先頭）.
        /// </summary>
        I_ROOT_VERTICAL = 16,

        /// <summary>
        /// 直線パイプ（先頭）.
        /// </summary>
        I_ROOT_HORIZONTAL = 17,

        /// <summary>
        /// T字路パイプ（先頭）.
        /// </summary>
        T_ROOT_HORIZONTAL_DOWN = 18,

        /// <summary>
        /// L字パイプ（先頭）.
        /// </summary>
        L_ROOT_BOTTOM_RIGHT = 19,

        /// <summary>
        /// L字パイプ（先頭）.
        /// </summary>
        L_ROOT_BOTTOM_LEFT = 20
    }
}
