/*
 * Holds the receipt string that ApplePurchaseServiceRemote sends as the receipt parameter.
 */
using Sisters;
using DataModelRemote;
using DataModelImplements;

namespace DataModelRemote
{
    public class ApplePurchaseRequest
    {
        public readonly string Receipt;

        public ApplePurchaseRequest(string receipt)
        {
            Receipt = receipt;
        }
    }
}
