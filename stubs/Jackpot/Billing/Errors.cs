// Stand-in for the Jackpot billing library: why a purchase or a product query failed.
namespace Jackpot.Billing
{
    public class PurchaseError
    {
        enum Kind
        {
            BillingNotSupported,
            Cancelled,
            DeferredOnPlatformPurchase,
            MaintenaceAppServer,
            FailedOnPurchasedRequest,
            Unpaid,
        }

        readonly Kind kind;

        PurchaseError(Kind kind, string productId, string message)
        {
            this.kind = kind;
            ProductId = productId;
            Message = message;
        }

        public string ProductId { get; private set; }

        public string Message { get; private set; }

        public bool IsBillingNotSupported { get { return kind == Kind.BillingNotSupported; } }

        public bool IsCancelled { get { return kind == Kind.Cancelled; } }

        public bool IsDeferredOnPlatformPurchase { get { return kind == Kind.DeferredOnPlatformPurchase; } }

        public bool IsMaintenaceAppServer { get { return kind == Kind.MaintenaceAppServer; } }

        public static PurchaseError BillingNotSupported(string productId)
        {
            return new PurchaseError(Kind.BillingNotSupported, productId, "billing is not supported");
        }

        /// <summary>The store took no payment.</summary>
        public static PurchaseError Unpaid(string productId)
        {
            return new PurchaseError(Kind.Unpaid, productId, "payment not made");
        }

        public static PurchaseError FailedOnPurchasedRequest(string productId, string message)
        {
            return new PurchaseError(Kind.FailedOnPurchasedRequest, productId, message);
        }
    }

    public class QueryError
    {
        public QueryError(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }

        /// <summary>
        /// A query fails only when the game's own request fails, before the store is asked.
        /// </summary>
        public bool IsFailedOnPlatformRequest { get { return false; } }

        public bool IsFailedOnQueryRequest { get { return false; } }

        public bool IsInvalidOperation { get { return false; } }

        public bool IsMaintenaceAppServer { get { return false; } }

        public bool IsStillPurchasing { get { return false; } }
    }
}
