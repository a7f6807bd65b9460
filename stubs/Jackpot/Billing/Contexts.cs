// Stand-in for the Jackpot billing library: a purchase and a product query. The store offers every product asked for, at a
// price it does not know (0); a purchase runs the game's pre-purchase request and then ends unpaid, unless a test let the
// store take the payment, when the game's purchased request checks it.
using System;
using System.Collections.Generic;

namespace Jackpot.Billing
{
    public class PurchaseContext
    {
        readonly Product product;
        Action<Product> onSuccess;
        Action<PurchaseError> onFailure;

        public PurchaseContext(Product product)
        {
            this.product = product;
        }

        public PurchaseContext OnSuccessPurchase(Action<Product> callback)
        {
            onSuccess = callback;
            return this;
        }

        public PurchaseContext OnFailurePurchase(Action<PurchaseError> callback)
        {
            onFailure = callback;
            return this;
        }

        public void Execute()
        {
            var billing = BillingService.Instance;
            if (!billing.IsInitialized || product == null)
            {
                Fail(PurchaseError.BillingNotSupported(product == null ? null : product.Id));
                return;
            }
            billing.PrePurchaseRequest(new PrePurchaseProduct(product), prePurchased =>
            {
                if (!billing.PaysNextPurchase)
                {
                    Fail(PurchaseError.Unpaid(product.Id));
                    return;
                }
                billing.PaysNextPurchase = false;
                var purchased = new PurchasedProduct(product.Id, prePurchased.Payload, prePurchased.Payload, "");
                billing.PurchasedRequest(purchased, finished =>
                {
                    if (onSuccess != null)
                    {
                        onSuccess(product);
                    }
                }, Fail);
            }, Fail);
        }

        void Fail(PurchaseError error)
        {
            if (onFailure != null)
            {
                onFailure(error);
            }
        }
    }

    public class QueryContext
    {
        QueryRequestDelegate onRequest;
        SuccessQueryDelegate onSuccess;
        FailureQueryDelegate onFailure;

        public QueryContext OnQueryRequest(QueryRequestDelegate callback)
        {
            onRequest = callback;
            return this;
        }

        public QueryContext OnSuccess(SuccessQueryDelegate callback)
        {
            onSuccess = callback;
            return this;
        }

        public QueryContext OnFailure(FailureQueryDelegate callback)
        {
            onFailure = callback;
            return this;
        }

        public void Execute()
        {
            if (onRequest == null)
            {
                return;
            }
            onRequest(ids =>
            {
                if (onSuccess != null)
                {
                    onSuccess((ids ?? new List<string>()).ConvertAll(id => new Product(id, "0", "0", "")));
                }
            }, Fail);
        }

        void Fail(QueryError error)
        {
            if (onFailure != null)
            {
                onFailure(error);
            }
        }
    }
}
