namespace DataModel
{
    /// <summary>
    /// One inquiry entry.
    /// </summary>
    public interface IInquiry
    {
        /// <summary>
        /// タイトル
        /// </summary>
        string Title { get; }
    }
}
