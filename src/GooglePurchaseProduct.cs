/*
 * Wraps a store product and reads its display name, amount and graphic from the Google product
 * master record fetched once by product ID.
 */
using Jackpot.Billing;
using Sisters;

public class GooglePurchaseProduct : PurchaseProduct {
	private GoogleProductMaster master;

	public GooglePurchaseProduct ( Product p ) : base ( p ) {
		master = DataModelImplements.G.purchaseMRepos.GetGoogleProductMaster ( p.Id );
	}

	public override string Name {
		get {
			return master.Name;
		}
	}

	public override int Amount {
		get {
			return master.amount;
		}
	}

	public override string Graphic {
		get {
			return master.graphic;
		}
	}
}
