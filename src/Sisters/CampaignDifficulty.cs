namespace Sisters
{
    /// <summary>
    /// キャンペーン攻略の難易度です.
    /// </summary>
    /// <remarks>
    /// 歴戦難易度にはいずれ順位付けが出てくるかもしれないので、プレイヤーが解放した難易度よりも大きい値だけを配信する.
    /// </remarks>
    public enum CampaignDifficulty
    {
        /// <summary>
        /// かんたん.
        /// </summary>
        easy = 1,

        /// <summary>
        /// ふつう
        /// </summary>
        normal = 2,

        /// <summary>
        /// むずかしい
        /// </summary>
        hard = 3
    }
}
