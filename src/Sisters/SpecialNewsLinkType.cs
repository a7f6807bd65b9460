/*
 * Link destinations are numbered 1 to 7 in steps of one.
 */
namespace Sisters
{
    public enum SpecialNewsLinkType
    {
        /// <summary>
        /// ガチャ画面（種別無し）.
        /// </summary>
        gacha = 1,

        /// <summary>
        /// キャンペーン選択画面.
        /// </summary>
        battle = 2,
        /// <summary>
        /// The merge screen and the four shop screens take values 3 to 7.
        /// </summary>
        merge = 3,
        shop_gem = 4,
        shop_resource = 5,
        shop_points = 6,
        shop_sale = 7
    }
}
