namespace Sisters
{
    /// <summary>
    /// SNSへのポスト候補種別.
    /// </summary>
    public enum SnsPostEventType
    {
        /// <summary>
        /// 最初のログイン時.
        /// </summary>
        first_login = 1,

        /// <summary>
        /// キャンペーンで戦勝した時.
        /// </summary>
        campaign = 2,

        /// <summary>
        /// 部隊レベルが10上がった時.
        /// </summary>
        battle_division_up = 3,

        /// <summary>
        /// 時代を最大まで開放した時.
        /// </summary>
        age_max = 4,

        /// <summary>
        /// 神話レア以上の兵種をお宝箱入手した時.
        /// </summary>
        secret_box_high_rarity = 5
    }
}
