using Sisters;
// ReSharper disable once RedundantUsingDirective


namespace DataModel
{
    /// <summary>
    /// 利用金切り出しログ
    /// </summary>
    public interface IConsumeMoneyLog
    {
        /// <summary>
        /// プラットフォーム.
        /// </summary>
        PlatformType Platform { get; }
 
        /// <summary>
        /// タイトル
        /// </summary>
        string Title { get; }
 
        /// <summary>
        /// 課金金額.
        /// </summary>
        int PaymentMoney { get; }
 
        /// <summary>
        /// 無料金額.
        /// </summary>
        int FreeMoney { get; }
 
        /// <summary>
        /// 切り出した金額.
        /// </summary>
        int Money { get; }
 
        /// <summary>
        /// 切り出した時間（epoch.
        /// </summary>
        long ConsumedAt { get; }
 
        /// <summary>
        /// GMによる削除か
        /// </summary>
        bool IsDeletionByGM { get; }
    }
}
