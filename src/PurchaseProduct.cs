/*
 * Base for store products shown in the game. ID and prices come from the wrapped store product,
 * and subclasses supply the name, amount and graphic.
 */
using Jackpot.Billing;
using Sisters;

public abstract class PurchaseProduct : DataModel.IPurchaseProduct {

	public Jackpot.Billing.Product Product;

	public PurchaseProduct ( Product p ) {
		Product = p;
	}

	public abstract string Name { get; }

	public string ID {
		get {
			return Product.Id;
		}
	}

	public string Price {
		get {
			return Product.FormattedPrice;
		}
	}

	public int PriceValue {
		get {
			// int.Parse throws unless Price is a plain integer string.
			return int.Parse ( Product.Price );
		}
	}

	public abstract int Amount { get; }

	public abstract string Graphic { get; }
}
