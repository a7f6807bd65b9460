/*
 * Adapts account requests to the server connection. Each method forwards its arguments and wraps
 * the raw reply in the matching response object before calling the caller's callback, so callers
 * never see the raw data.
 */
using System;
using System.Collections.Generic;
using DataModelRemote;
using DataModelImplements;
using Sisters;

namespace DataModelRemoteImplements
{
    /// <summary>
    /// The account calls: creation, login and transfer go through the connection, which keeps the
    /// keys they hand out; the master data version is a plain call.
    /// </summary>
    public class AccountServiceRemote : IAccountServiceRemote
    {
        public void AccountCreate(AccountCreateRequest request, Action<AccountCreateResponse> callback, Dictionary<ErrorCode, Action> errorCallback)
        {
            G.connection.AccountCreate(data => callback(new AccountCreateResponse(data)), request, errorCallback);
        }

        public void Login(LoginRequest request, Action<AccountLoginResponse> callback)
        {
            G.connection.Login(data => callback(new AccountLoginResponse(data)));
        }

        public void GetMasterDataVersion(AssetBundlePlatformType type, Action<GetMasterVersionResponse> callback)
        {
            // The platform is sent as the enum's integer value written as text, so a member whose
            // value is 2 goes as "2".
            G.CallAPI(
                "/account/master_version",
                new Dictionary<string, string> {
                    {"platform", ((int)type).ToString()}
                },
                data => callback(new GetMasterVersionResponse(data)),
                null,
                true);
        }

        public void AccountTransfer(PersonDataLink dataLink, LinkedPerson linkedPerson, Action<AccountTransferResponse> callback, Dictionary<ErrorCode, Action> errorCallback)
        {
            // Only the linked person's id is passed on, not the whole object, so a null
            // linkedPerson throws here before any request is made.
            G.connection.AccountTransfer(data => callback(new AccountTransferResponse(data)), linkedPerson.id, dataLink, errorCallback);
        }
    }
}
