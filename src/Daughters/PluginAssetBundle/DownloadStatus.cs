namespace Daughters.PluginAssetBundle
{
    /// <summary>
    /// ダウンロードの状態を表す列挙体です。
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// 初期状態
        /// </summary>
        Pending = 0,

        /// <summary>
        /// ダウンロード開始
        /// </summary>
        Started = 1,

        /// <summary>
        /// ダウンロード成功
        /// </summary>
        Finished = 2,

        /// <summary>
        /// ダウンロード失敗
        /// </summary>
        Failed = 3,
    }
}
