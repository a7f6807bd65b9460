/*
 * Implements Google purchases as two HTTP POST calls. PrePurchase posts to /google/pre_purchase
 * with no parameters, and Purchase sends the signed data and signature to /google/purchase. Each
 * method wraps the reply data in its own response type before calling back.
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
public class GooglePurchaseServiceRemote : IGooglePurchaseServiceRemote
{
    public GooglePurchaseServiceRemote()
    {
    }

    public void PrePurchase(GooglePrePurchaseRequest request, Action<GooglePrePurchaseResponse> callback)
    {
        // Unlike Purchase, this call passes no error-callback map to G.CallAPI.
        G.CallAPI(
            "/google/pre_purchase",
            new Dictionary<string, string> {},
            (data) => {
                callback(new GooglePrePurchaseResponse(data));
            },
            useHttpPost: true);
    }

    public void Purchase(
        GooglePurchaseRequest request,
        Action<GooglePurchaseResponse> callback,
        Dictionary<ErrorCode, Action> errorCallback)
    {
        G.CallAPI(
            "/google/purchase",
            new Dictionary<string, string> {
                {"signed_data", request.SignedData},
                {"signature", request.Signature}
            },
            (data) => {
                callback(new GooglePurchaseResponse(data));
            },
            errorCallback,
            useHttpPost: true);
    }
}
}
