using Sisters;
// ReSharper disable once RedundantUsingDirective


namespace DataModel
{
    /// <summary>
    /// デッキパッシブ効果が扱うクラスのインターフェース
    /// </summary>
    public interface IDeckPassiveEffect
    {
        /// <summary>
        /// パッシブ効果がどこから来ているか
        /// </summary>
        /// <value>効果を与える場所</value>
        DeckPassiveSource Source { get; }

        /// <summary>
        /// ソルジャーアビリティのタイプを取得する
        /// </summary>
        /// <value>The type of the ability.</value>
        SoldierAbilityType AbilityType { get; }

        /// <summary>
        /// 兵士のカテゴリ
        /// </summary>
        /// <value>兵士のカテゴリ</value>
        SoldierCategory SoldierCategory { get; }

        /// <summary>
        /// 技術の乗算で求められる効果UP合計レート(0.3 なら　+30%　を表す）
        /// </summary>
        /// <value>複数回算出した上で適用した結果レート</value>
        double TotalEffectRate { get; }
    }
}
