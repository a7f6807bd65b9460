/*
 * Sends a secret box use request and returns the response through a callback, with ErrorCode
 * handlers for failures.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;
	using DataModel.ShopClasses;

	public interface ISecretBoxServiceRemote
	{
		void SecretBoxUse(SecretBoxUseRequest request, Action<SecretBoxUseResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
	}
}
