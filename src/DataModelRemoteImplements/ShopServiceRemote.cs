/*
 * Calls the shop endpoints. Buy waits for G.interiorServiceRemote.Save to call back before sending
 * /shop/buy, and it forwards the errorCallback map. GetLogs and GetMoneyLogs send no parameters
 * and take no error map. The request objects passed to GetLogs and GetMoneyLogs are not read.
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
public class ShopServiceRemote : IShopServiceRemote
{
    public ShopServiceRemote()
    {
    }

    public void Buy(ShopBuyRequest request, Action<ShopBuyResponse> callback, Dictionary<ErrorCode, System.Action> errorCallback)
    {
        G.interiorServiceRemote.Save(() => {
            G.CallAPI(
                "/shop/buy",
                new Dictionary<string, string> {
                    {"shop_commodity_m_id", request.ShopCommodityMId.ToString()},
                    {"amount", request.Amount.ToString()},
                    {"cost", request.Cost.ToString()},
                    {"resource_amount", request.ResourceAmount.ToString()},
                    {"objective_ids", Json.Serialize(request.PreAchievedIds)},
                },
                (data) => {
                callback(new ShopBuyResponse(data));
            },
                errorCallback);
        });
    }

    public void GetLogs(ShopLogsRequest request, Action<ShopLogsResponse> callback)
    {
        G.CallAPI(
            "/shop/logs",
            new Dictionary<string, string> { },
            (data) => {
                callback(new ShopLogsResponse(data));
            });
    }

    public void GetMoneyLogs(ShopMoneyLogsRequest request, Action<ShopMoneyLogsResponse> callback)
    {
        G.CallAPI(
            "/shop/money_logs",
            new Dictionary<string, string> { },
            (data) => {
                callback(new ShopMoneyLogsResponse(data));
            });
    }
}
}
