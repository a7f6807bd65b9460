namespace DataStorage
{
    /// <summary>
    /// The method keeps the Tire spelling in its name even though it returns TierClassesMaster.
    /// </summary>
    public interface ITireMasterRepository
    {
        /// <summary>
        /// ティアクラスマスターの取得
        /// </summary>
        /// <param name="id">ティアクラスマスターID</param>
        /// <returns>ティアクラスマスター</returns>       
        Sisters.TierClassesMaster GetTireClassesMaster(int id);
    }
}
