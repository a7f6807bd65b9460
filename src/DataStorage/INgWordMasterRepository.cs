namespace DataStorage
{
    /// <summary>
    /// The array property exposes the word list all at once, while Contains tests a single string.
    /// </summary>
    public interface INgWordMasterRepository
    {
        /// <summary>
        /// 未入力文字等は含まない全件リスト
        /// </summary>
        Sisters.NgWordMaster[] NgWordMasters { get; }

        /// <summary>
        /// 指定された文字列が含まれているかをチェックする。
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        bool Contains(string word);
    }
}
