/*
 * Says whether to show a review request. Update gives it the target-user flag and the latest
 * version.
 */
namespace DataModel
{
    public interface IReviewRequest
    {
        bool ShowReviewRequest { get; }

        void Update(bool isTargetUser, int latestVersion);
    }
}
