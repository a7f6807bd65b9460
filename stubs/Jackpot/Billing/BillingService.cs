// Stand-in for the Jackpot billing library's entry point: a store that offers the products asked for and takes no payment,
// so every purchase ends unpaid unless a test's own call lets the next one be paid.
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

        internal PrePurchaseRequestDelegate PrePurchaseRequest { get; private set; }

        internal PurchasedRequestDelegate PurchasedRequest { get; private set; }

        /// <summary>Set by a test's own call only: the store takes the payment of the next purchase.</summary>
        public bool PaysNextPurchase { get; set; }

        public void Initialize(PrePurchaseRequestDelegate prePurchaseRequest, PurchasedRequestDelegate purchasedRequest, SuccessPurchaseDelegate successPurchase, FailurePurchaseDelegate failurePurchase)
        {
            PrePurchaseRequest = prePurchaseRequest;
            PurchasedRequest = purchasedRequest;
            IsInitialized = true;
        }

        public bool IsBillingSupported()
        {
            return true;
        }

        public void Resume()
        {
        }
    }
}
