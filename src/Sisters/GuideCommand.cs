namespace Sisters
{
    /// <summary>
    /// 案内の機能の識別キーです.
    /// </summary>
    public enum GuideCommand
    {
        /// <summary>
        /// Zero means no guide command, so it is also what an unset field holds.
        /// </summary>
        none = 0,
        select_building = 1,
        select_level_up = 2,
        select_training = 3,
        select_evo_age = 4,
        /// <summary>
        /// The select_ values 1 to 5 carry no summaries; values from 6 onward describe campaign,
        /// screen and deck steps.
        /// </summary>
        select_building_cell = 5,

        /// <summary>
        /// キャンペーン戦闘選択.
        /// </summary>
        select_campaign_battle = 6,

        /// <summary>
        /// 画面遷移指示.
        /// </summary>
        screen_transition = 7,

        /// <summary>
        /// 部隊編成選択.
        /// </summary>
        select_deck_member = 8,

        /// <summary>
        /// 部隊編成で兵種が選択された.
        /// </summary>
        select_soldier = 9,

        /// <summary>
        /// 鋳造合成画面でレベルが選択された.
        /// </summary>
        select_enchant = 10
    }
}
