/*
 * Sends an Apple purchase request, returns the response through a callback and routes failures to
 * per-ErrorCode handlers.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IApplePurchaseServiceRemote
	{
		void Purchase(ApplePurchaseRequest request, Action<ApplePurchaseResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
	}
}
