// Stand-in for the Jackpot billing library: the products of a store, before and after a purchase.
namespace Jackpot.Billing
{
    public class Product
    {
        public Product(string id, string price, string formattedPrice, string currencyCode)
        {
            Id = id;
            Price = price;
            FormattedPrice = formattedPrice;
            CurrencyCode = currencyCode;
        }

        public string Id { get; private set; }

        public string Price { get; private set; }

        public string FormattedPrice { get; private set; }

        public string CurrencyCode { get; private set; }
    }

    public class PrePurchaseProduct
    {
        public PrePurchaseProduct(Product product)
        {
            Product = product;
        }

        public Product Product { get; private set; }

        public string Payload { get; set; }
    }

    public class PurchasedProduct
    {
        public PurchasedProduct(string id, string receipt, string signedData, string signature)
        {
            Id = id;
            Receipt = receipt;
            SignedData = signedData;
            Signature = signature;
        }

        public string Id { get; private set; }

        public string Receipt { get; private set; }

        public string SignedData { get; private set; }

        public string Signature { get; private set; }
    }
}
