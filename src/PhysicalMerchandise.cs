/*
 * Adapts a PurchaseProduct to IMerchandise, passing its graphic, price and name straight through
 * and always reporting the Gem category; ShopCell reads its public product for Amount.
 */
using Sisters;

public class PhysicalMerchandise : IMerchandise
{
    public PurchaseProduct product;

    public PhysicalMerchandise(PurchaseProduct product)
    {
        this.product = product;
    }

    public string Graphic
    {
        get { return product.Graphic; }
    }

    public ShopBase.CategoryType Category
    {
        get { return ShopBase.CategoryType.Gem; }
    }
    public string Price
    {
        get { return product.Price; }
    }

    public string Name
    {
        get { return product.Name; }
    }
}
