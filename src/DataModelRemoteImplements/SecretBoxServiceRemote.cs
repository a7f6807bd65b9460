/*
 * Uses a secret box by first calling G.interiorServiceRemote.Save. Once the save calls back, it
 * sends /secret_box/use with the box MId, the cost type as its int value, and the pre-achieved ids
 * as a JSON array. The reply is wrapped in a SecretBoxUseResponse, and errors go to the given
 * errorCallback map.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Sisters;
using DataModelRemote;
using DataModelImplements;
using MiniJSON;

namespace DataModelRemoteImplements
{
public class SecretBoxServiceRemote : ISecretBoxServiceRemote
{
    public SecretBoxServiceRemote()
    {
    }


    public void SecretBoxUse(SecretBoxUseRequest request, Action<SecretBoxUseResponse> callback, Dictionary<ErrorCode, System.Action> errorCallback)
    {
        G.interiorServiceRemote.Save(() => {
            G.CallAPI(
                     "/secret_box/use",
                     new Dictionary<string, string> {
                     {"secret_box_m_id", request.SecretBoxMId.ToString()},
                     {"cost_type", ((int)request.CostType).ToString()},
                     {"objective_ids", Json.Serialize(request.PreAchievedIds)},
                },
                     (data) => {
                callback(new SecretBoxUseResponse(data));
            }, errorCallback);
        });
    }
}
}
