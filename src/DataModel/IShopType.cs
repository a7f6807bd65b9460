/*
 * Holds a single ShopType value that identifies one kind of shop.
 */
using Sisters;


namespace DataModel
{
    public interface IShopType
    {
        ShopType Type { get; }
    }
}
