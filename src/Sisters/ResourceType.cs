namespace Sisters
{
    /// <summary>
    /// These values match the first four of PossessionType and GameElementType, so they can be cast
    /// between them directly.
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// 食料.
        /// </summary>
        food = 1,

        /// <summary>
        /// 金.
        /// </summary>
        gold = 2,

        /// <summary>
        /// 木材.
        /// </summary>
        wood = 3,

        /// <summary>
        /// 石材.
        /// </summary>
        stone = 4
    }
}
