// Stand-in for the Jackpot billing library: a purchase and a product query. There is no store: no purchase succeeds and no product is found.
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
            if (onFailure != null)
            {
                onFailure(PurchaseError.BillingNotSupported(product == null ? null : product.Id));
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
            onRequest(ids => Fail(new QueryError("billing is not supported")), Fail);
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
