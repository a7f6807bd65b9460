/*
 * Sends a receipt to /apple/purchase over HTTP POST and wraps the returned data in an
 * ApplePurchaseResponse for the callback. Error handling goes through the ErrorCode-keyed
 * errorCallback map, which is handed to G.CallAPI unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DataModel;
using Sisters;
using DataModelRemote;
using DataModelImplements;

namespace DataModelRemoteImplements
{
public class ApplePurchaseServiceRemote : IApplePurchaseServiceRemote
{
    public ApplePurchaseServiceRemote()
    {
    }

    public void Purchase(
        ApplePurchaseRequest request,
        Action<ApplePurchaseResponse> callback,
        Dictionary<ErrorCode, Action> errorCallback)
    {
        G.CallAPI(
            "/apple/purchase",
            new Dictionary<string, string> {
                {"receipt", request.Receipt}
            },
            (data) => {
                callback(new ApplePurchaseResponse(data));
            },
            errorCallback,
            useHttpPost: true);
    }
}
}
