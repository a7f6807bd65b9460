/*
 * Caches the Apple and Google product tables at construction and serves lists and lookups by
 * product id from them.
 */
using System.Collections.Generic;
using System.Data;
using DataStorage;
using Sisters;
using System.Linq;

public class PurchaseMasterRepositorySqlite : IPurchaseMasterRepository
{

	AppleProductMaster[] apples;
	GoogleProductMaster[] googles;

	public PurchaseMasterRepositorySqlite (IDbConnection conn)
	{
		apples = AppleProductMaster
			.LoadAll (conn, string.Empty)
			.ToArray ();

		googles = GoogleProductMaster
			.LoadAll (conn, string.Empty)
			.ToArray ();
	}

	#region ApplePurchase

	public IList<AppleProductMaster> GetAppleProductMasters()
	{
		// The cached array is returned as an IList. Arrays are fixed-size, so Add or Remove on the
		// result throws NotSupportedException.
		return apples;
	}

	public AppleProductMaster GetAppleProductMaster(string productId)
	{
		// Uses exact, case-sensitive string equality on product_id and returns null when nothing
		// matches.
		return apples
			.FirstOrDefault(t => t.product_id == productId)
		;
	}

	#endregion

	#region GooglePurchase

	public IList<GoogleProductMaster> GetGoogleProductMasters()
	{
		return googles;
	}

	public GoogleProductMaster GetGoogleProductMaster(string productId)
	{
		// Same exact match as the Apple lookup, returning null if no Google product has this id.
		return googles
			.FirstOrDefault(t => t.product_id == productId)
		;
	}

	#endregion
}
