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
        /// There is no store to ask, so every query fails on the platform's side.
        /// </summary>
        public bool IsFailedOnPlatformRequest { get { return true; } }

        public bool IsFailedOnQueryRequest { get { return false; } }

        public bool IsInvalidOperation { get { return false; } }

        public bool IsMaintenaceAppServer { get { return false; } }

        public bool IsStillPurchasing { get { return false; } }
    }
}
