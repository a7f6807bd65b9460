/*
 * Defines request types for Google purchases. The pre-purchase request is empty, and the purchase
 * request holds the signed data and signature that are sent to /google/purchase.
 */
using Sisters;
using DataModelRemote;
using DataModelImplements;
using DataModel;

namespace DataModelRemote
{
    public class GooglePrePurchaseRequest
    {
        public GooglePrePurchaseRequest()
        {
        }
    }

    public class GooglePurchaseRequest
    {
        public readonly string SignedData;
        public readonly string Signature;

        public GooglePurchaseRequest(string signedData, string signature)
        {
            SignedData = signedData;
            Signature = signature;
        }
    }
}
