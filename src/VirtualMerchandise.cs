/*
 * Adapts a shop commodity and its shop type to IMerchandise. Name and graphic pass straight
 * through, Price is the commodity Cost as text, and Category is mapped from the shop type by
 * ShopBase.CastToCategoryType.
 */
using Sisters;

public class VirtualMerchandise : IMerchandise
{
    public DataModel.IShopType type;
    public DataModel.IShopCommodity product;

    public VirtualMerchandise(DataModel.IShopType type, DataModel.IShopCommodity commodity)
    {
        this.type = type;
        product = commodity;
    }

    public string Name
    {
        get { return product.Name; }
    }

    public string Price
    {
        get { return product.Cost.ToString(); }
    }

    public string Graphic
    {
        get { return product.Graphic; }
    }

    public ShopBase.CategoryType Category
    {
        get { return ShopBase.CastToCategoryType(type.Type); }

    }
}
