/*
 * Remote account calls: create, login, master data version lookup and transfer. Each reports
 * success through a callback. Create and transfer also take a map from error code to handler, so
 * the caller can react to specific server errors.
 */
using System;
using System.Collections.Generic;


namespace DataModelRemote
{
	public interface IAccountServiceRemote
	{
		void AccountCreate(AccountCreateRequest request, Action<Sisters.AccountCreateResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback);
		void Login(LoginRequest request, Action<Sisters.AccountLoginResponse> callback);
		/// <summary>
		/// The version is asked for by asset bundle platform type.
		/// </summary>
		void GetMasterDataVersion(Sisters.AssetBundlePlatformType type, Action<Sisters.GetMasterVersionResponse> callback);
		void AccountTransfer(Sisters.PersonDataLink dataLink, Sisters.LinkedPerson linkedPerson, Action<Sisters.AccountTransferResponse> callback, Dictionary<Sisters.ErrorCode, Action> errorCallback);
	}
}
