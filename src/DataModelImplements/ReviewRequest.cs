using DataModel;

namespace DataModelImplements
{
    /// <summary>
    /// The request is shown once for each newer version the targeted player has not been asked about.
    /// </summary>
    public class ReviewRequest : IReviewRequest
    {
        public bool ShowReviewRequest { get; private set; }

        public void Update(bool isTargetUser, int latestVersion)
        {
            var current = G.personDataService.ReviewRequestCurrentVersion;
            if (!isTargetUser || (current != null && current.Value >= latestVersion))
            {
                ShowReviewRequest = false;
                return;
            }
            ShowReviewRequest = true;
            G.personDataService.ReviewRequestCurrentVersion = latestVersion;
            G.personDataService.ReviewRequestLastUpgraded = G.Clock.Now;
        }
    }
}
