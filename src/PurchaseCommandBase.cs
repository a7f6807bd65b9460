/*
 * Supplies the billing callbacks that purchase commands share: a pre-purchase step, server
 * verification of completed purchases, and success and failure hooks. Each step passes control on
 * by calling the continuation it receives.
 */
using System;
using Jackpot;
using Jackpot.Billing;
using DataModelRemote;
using Sisters;

public abstract class PurchaseCommandBase {

	protected PurchaseCommandBase ( ) {
	}

	protected virtual void PrePurchaseRequest ( PrePurchaseProduct prePurchaseProduct , Action<PrePurchaseProduct> startPurchase , Action<PurchaseError> failurePrePurchase ) {
		// On Android a pre-purchase request fetches a payload from the game server and attaches it
		// before the store purchase starts. Other platforms start at once.
		if ( Platform.IsAndroid ( ) ) {
			DataModelImplements.G.googlePurchaseServiceRemote.PrePurchase ( new GooglePrePurchaseRequest ( ) , ( GooglePrePurchaseResponse response ) => {
				prePurchaseProduct.Payload = response.payload;
				startPurchase ( prePurchaseProduct );
			} );
		} else {
			startPurchase ( prePurchaseProduct );
		}
	}

	protected virtual void PurchasedRequest ( PurchasedProduct purchasedProduct , Action<PurchasedProduct> finishPurchase , Action<PurchaseError> failurePurchasedRequest ) {

		// In the editor, verification is skipped and the purchase finishes at once.
		if ( !Platform.IsEditor ( ) ) {

			// iOS sends the receipt to the game server, and other platforms send the signed data
			// and signature. If the server call fails, a FailedOnPurchasedRequest error carrying
			// the product ID is passed on instead of finishing.
			if ( Platform.IsIos ( ) ) {
				DataModelImplements.G.purchaseService.ApplePurchase ( purchasedProduct.Receipt , ( ) => {
					finishPurchase ( purchasedProduct );
				} , ( ) => {
					PurchaseError error = PurchaseError.FailedOnPurchasedRequest ( purchasedProduct.Id , "Apple purchased Server Request Error." );
					failurePurchasedRequest ( error );
				} );
			} else {
				DataModelImplements.G.purchaseService.GooglePurchase ( purchasedProduct.SignedData , purchasedProduct.Signature , ( ) => {
					finishPurchase ( purchasedProduct );
				} , ( ) => {
					PurchaseError error = PurchaseError.FailedOnPurchasedRequest ( purchasedProduct.Id , "Google purchased Server Request Error." );
					failurePurchasedRequest ( error );
				} );
			}
		} else {
			finishPurchase ( purchasedProduct );
		}
	}

	protected virtual void SuccessPurchase ( Product product ) {
		if ( UISceneManager.Instance != null && UISceneManager.Instance.ResourcesUI != null ) {
			UISceneManager.Instance.ResourcesUI.RefreshLabels ( );
		}
		// Payment events go to two tracking SDKs with quantity 1 only in release builds and when
		// the checked model flag is false. double.Parse throws if the price string is not numeric.
		if ( !Model.Instance.IsReview && AppConfig.IsReleaseBuild ) {
			Tenjin.getInstance ( "YOUR_TENJIN_API_KEY" ).Transaction ( product.Id , product.CurrencyCode , 1 , double.Parse ( product.Price ) );
			Partytrack.sendPayment ( product.Id , 1 , product.CurrencyCode , double.Parse ( product.Price ) );
		}
	}

	protected virtual void FailurePurchase ( PurchaseError error ) {
	}
}
