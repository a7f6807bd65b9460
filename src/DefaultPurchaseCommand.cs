/*
 * Drives in-app purchases and product listing for the current store platform. One instance is kept
 * in the application cache, and creating it initializes the billing service with the base class's
 * pre-purchase, server-verification, success and failure handlers. GetProductList filters master
 * records by the game clock's sale window, queries the store for those IDs and returns wrapped
 * products in master order.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Jackpot;
using Jackpot.Billing;
using Sisters;
using GameLib;

public class DefaultPurchaseCommand : PurchaseCommandBase {
	const string ApplicationCacheKey = "BillingCommands";

	/// <summary>
	/// Initializes billing only when the service reports it is not yet initialized.
	/// </summary>
	private DefaultPurchaseCommand ( ) {
		if ( BillingService.Instance.IsInitialized == false ) {
			BillingService.Instance.Initialize ( PrePurchaseRequest , PurchasedRequest , SuccessPurchase , FailurePurchase );
		}
	}

	public static DefaultPurchaseCommand Instance {
		get {

			// A new instance replaces the cached one whenever billing is unsupported, so each
			// access then yields a fresh object.
			if ( ApplicationCache.Instance.Contains ( ApplicationCacheKey ) == false || BillingService.Instance.IsBillingSupported ( ) == false ) {
				var instance = new DefaultPurchaseCommand ( );
				ApplicationCache.Instance.Set ( ApplicationCacheKey , instance );
			}

			return ApplicationCache.Instance.Get<DefaultPurchaseCommand> ( ApplicationCacheKey );
		}
	}

	public void Purchase ( Product selected , Action OnSuccess , Action<PurchaseError> OnFail ) {
		var context = new PurchaseContext ( selected );
		// The base success and failure handlers run before the caller's callbacks, so shared work
		// such as refreshing resource labels happens first.
		context.OnSuccessPurchase ( ( product ) => {
			SuccessPurchase ( product );
			OnSuccess ( );
		} ).OnFailurePurchase ( ( error ) => {
			FailurePurchase ( error );
			OnFail ( error );
		} ).Execute ( );
	}

	public void Resume ( ) {
		BillingService.Instance.Resume ( );
	}

	public void FinishPendingTransactions ( ) {
	}

	public void GetProductList ( System.Action<IList<PurchaseProduct>> OnSuccess , FailureQueryDelegate OnFailure ) {
		List<string> productIds = new List<string> ( );

		if ( Platform.IsAndroid ( ) ) {
			foreach ( var product in DataModelImplements.G.purchaseMRepos.GetGoogleProductMasters ( ) ) {
				// A product is listed only while start <= now < end; e.g. with start 100 and end
				// 200, now 200 excludes it.
				if ( product.start <= DataModelImplements.G.Clock.Now && DataModelImplements.G.Clock.Now < product.end ) {
					productIds.Add ( product.product_id );
				}
			}
		} else if ( Platform.IsIos ( ) ) {
			foreach ( var product in DataModelImplements.G.purchaseMRepos.GetAppleProductMasters ( ) ) {
				if ( product.start <= DataModelImplements.G.Clock.Now && DataModelImplements.G.Clock.Now < product.end ) {
					productIds.Add ( product.product_id );
				}
			}
		}
		// 登録されている商品が無い場合は処理を終了する
		if ( productIds.Count == 0 ) {
			// Platforms other than Android and iOS always end up here.
			OnSuccess ( new List<PurchaseProduct> ( ) );
			return;
		}
		var context = new QueryContext ( );
		context.OnQueryRequest ( ( startQuery , failureQueryRequest ) => {
			startQuery ( productIds );
		} ).OnSuccess ( ( products ) => {
			List<PurchaseProduct> purchaseProductList = new List<PurchaseProduct> ( );
			foreach ( var product in products ) {
				if ( Platform.IsAndroid ( ) ) {
					purchaseProductList.Add ( new GooglePurchaseProduct ( product ) );
				} else {
					purchaseProductList.Add ( new ApplePurchaseProduct ( product ) );
				}
			}

			var sortedList = new List<PurchaseProduct> ( );

			// Reorders store results to follow productIds; store products whose ID is not in the
			// list are dropped, and an ID matching several products adds each of them.
			for ( var i = 0 ; i < productIds.Count ; i++ ) {
				for ( var j = 0 ; j < purchaseProductList.Count ; j++ ) {
					if ( productIds[i] == purchaseProductList[j].ID )
						sortedList.Add ( purchaseProductList[j] );
				}
			}

			OnSuccess ( sortedList );
		} ).OnFailure ( OnFailure ).Execute ( );
	}
}
