// Stand-in for the Jackpot billing library's entry point: there is no store here, so billing is not supported and nothing is bought.
namespace Jackpot.Billing
{
    public class BillingService
    {
        static readonly BillingService instance = new BillingService();

        public static BillingService Instance
        {
            get { return instance; }
        }

        public bool IsInitialized { get; private set; }

        public void Initialize(PrePurchaseRequestDelegate prePurchaseRequest, PurchasedRequestDelegate purchasedRequest, SuccessPurchaseDelegate successPurchase, FailurePurchaseDelegate failurePurchase)
        {
            IsInitialized = true;
        }

        public bool IsBillingSupported()
        {
            return false;
        }

        public void Resume()
        {
        }
    }
}
