// Stand-in for the Jackpot billing library: the base of a platform's billing, holding the purchase callbacks.
using System;
using System.Collections.Generic;

namespace Jackpot.Billing
{
    public abstract class AbstractBilling : IDisposable
    {
        protected AbstractBilling(Logger logger, PrePurchaseRequestDelegate prePurchaseRequest, PurchasedRequestDelegate purchasedRequest, SuccessPurchaseDelegate successPurchase, FailurePurchaseDelegate failurePurchase)
        {
            Logger = logger;
            PrePurchaseRequest = prePurchaseRequest;
            PurchasedRequest = purchasedRequest;
            SuccessPurchase = successPurchase;
            FailurePurchase = failurePurchase;
        }

        protected Logger Logger { get; private set; }

        protected PrePurchaseRequestDelegate PrePurchaseRequest { get; private set; }

        protected PurchasedRequestDelegate PurchasedRequest { get; private set; }

        protected SuccessPurchaseDelegate SuccessPurchase { get; private set; }

        protected FailurePurchaseDelegate FailurePurchase { get; private set; }

        protected bool Disposed { get; set; }

        public abstract void Dispose();

        public abstract void Resume();

        public abstract Tuple<bool, string> IsBillingSupported();

        protected abstract void QueryProductsCore(List<string> productIds);

        protected abstract void PurchaseCore(PrePurchaseProduct prePurchaseProduct);

        protected abstract void FinishPurchaseCore(PurchasedProduct purchasedProduct);

        protected abstract void ReQueryProductsCore(string productId, Action<Product> completeReQuery);

        protected abstract void HandleFailurePurchasedRequestProduct(PurchasedProduct purchasedProduct);
    }
}
