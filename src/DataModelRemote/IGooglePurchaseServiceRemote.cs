/*
 * Declares a Google pre-purchase call and the purchase call itself, both taking request objects
 * and answering through callbacks. Only the purchase step takes an ErrorCode handler map.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IGooglePurchaseServiceRemote
	{
		//Google課金
		void PrePurchase(GooglePrePurchaseRequest request, Action<GooglePrePurchaseResponse> callback);
		void Purchase(GooglePurchaseRequest request, Action<GooglePurchaseResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
	}
}
