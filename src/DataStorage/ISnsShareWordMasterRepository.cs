/*
 * Fetches one SNS share word master by its int id.
 */
namespace DataStorage
{
    public interface ISnsShareWordMasterRepository
    {
        Sisters.SnsShareWordMaster GetSnsShareWordMaster(int id);
    }
}
