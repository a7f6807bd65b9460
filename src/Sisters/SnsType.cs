namespace Sisters
{
    /// <summary>
    /// no_sns is zero, so an unset value means no SNS is linked.
    /// </summary>
    public enum SnsType
    {
        /// <summary>
        /// SNSと連携していない場合.
        /// </summary>
        no_sns = 0,

        /// <summary>
        /// Facebook.
        /// </summary>
        facebook = 1
    }
}
