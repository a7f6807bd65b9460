// Stand-in for the Jackpot billing library: the callbacks of the purchase and query flows.
using System;
using System.Collections.Generic;

namespace Jackpot.Billing
{
    public delegate void PrePurchaseRequestDelegate(PrePurchaseProduct prePurchaseProduct, Action<PrePurchaseProduct> startPurchase, Action<PurchaseError> failurePrePurchase);

    public delegate void PurchasedRequestDelegate(PurchasedProduct purchasedProduct, Action<PurchasedProduct> finishPurchase, Action<PurchaseError> failurePurchasedRequest);

    public delegate void SuccessPurchaseDelegate(Product product);

    public delegate void FailurePurchaseDelegate(PurchaseError error);

    public delegate void QueryRequestDelegate(Action<List<string>> startQuery, Action<QueryError> failureQuery);

    public delegate void SuccessQueryDelegate(List<Product> products);

    public delegate void FailureQueryDelegate(QueryError error);
}
