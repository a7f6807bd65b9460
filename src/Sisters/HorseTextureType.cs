namespace Sisters
{
    /// <summary>
    /// 馬テクスチャ画像の種別です.
    /// </summary>
    /// <remarks>
    /// HorseModelType::heroの場合は必ずhero. それ以外は文明・兵種感の相性によって変わります.<br />
    /// TextureType::cavalry ～と TextureType::normal～は別のメソッドで指定される.
    /// </remarks>
    public enum HorseTextureType
    {
        /// <summary>
        /// テクスチャ無し.
        /// </summary>
        none = 1,

        /// <summary>
        /// 英雄用テクスチャ.
        /// </summary>
        hero = 2,

        /// <summary>
        /// 重装騎馬兵_茶.
        /// </summary>
        cavalry_brown = 3,

        /// <summary>
        /// 重装騎馬兵_白.
        /// </summary>
        cavalry_white = 4,

        /// <summary>
        /// 通常騎馬_ベージュ.
        /// </summary>
        normal_beige = 5,

        /// <summary>
        /// 通常騎馬_茶.
        /// </summary>
        normal_brown = 6,

        /// <summary>
        /// 通常騎馬_ホウバ（黒）.
        /// </summary>
        normal_mask = 7,

        /// <summary>
        /// 通常騎馬_Lv1.
        /// </summary>
        normal_tarkan_lv1 = 8,

        /// <summary>
        /// 通常騎馬_Lv2.
        /// </summary>
        normal_tarkan_lv2 = 9,

        /// <summary>
        /// 通常騎馬_Lv3.
        /// </summary>
        normal_tarkan_lv3 = 10,

        /// <summary>
        /// ラクダ_1.
        /// </summary>
        camelus_lv1 = 11,

        /// <summary>
        /// ラクダ_2.
        /// </summary>
        camelus_lv2 = 12,

        /// <summary>
        /// ラクダ_3.
        /// </summary>
        camelus_lv3 = 13,

        /// <summary>
        /// 馬モブ.
        /// </summary>
        mob = 14,

        /// <summary>
        /// 重装騎兵Lv3.
        /// </summary>
        cavalry_lv3 = 15,

        /// <summary>
        /// 重装騎兵Lv4.
        /// </summary>
        cavalry_lv4 = 16,

        /// <summary>
        /// 通常兵種重装騎兵.
        /// </summary>
        normal_heavy_cavalry = 17,

        /// <summary>
        /// 通常兵種シルバー.
        /// </summary>
        normal_silver = 18
    }
}
