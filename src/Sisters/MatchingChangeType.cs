namespace Sisters
{
    /// <summary>
    /// キャンペーン挑戦者に強制的に割り当てられたプレイヤ種別.
    /// </summary>
    public enum MatchingChangeType
    {
        /// <summary>
        /// マッチング先変更強制.
        /// </summary>
        force = 1,

        /// <summary>
        /// マッチング先変更強制（挑戦ボタン押下によるマッチング変更）.
        /// </summary>
        force_by_user_action = 2,

        /// <summary>
        /// none is 3, so the default value zero matches no member.
        /// </summary>
        none = 3
    }
}
