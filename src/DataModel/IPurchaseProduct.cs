/*
 * Read-only view of a product for sale. Price is text, while Amount is an integer count.
 */
namespace DataModel
{
    public interface IPurchaseProduct
    {
        string ID { get; }

        string Name { get; }

        string Price { get; }

        int Amount { get; }

        string Graphic { get; }
    }
}
