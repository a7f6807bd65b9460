/*
 * Reads loading-screen message masters by int key and reports an overall count.
 */
namespace DataStorage
{
    public interface IMessageLoadingScreenMasterRepository
    {
        Sisters.MessageLoadingScreenMaster Get(int key);

        int getAllCount();
    }
}
