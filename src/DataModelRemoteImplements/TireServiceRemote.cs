/*
 * Calls the honor ranking endpoints. GetHonorRanks pages through /tire/honor_ranks using offset
 * and limit, and GetHonorMyRanks requests /tire/honor_my_ranks with no parameters. The request
 * objects passed in are not read.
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
public class TireServiceRemote : ITireServiceRemote
{
    public TireServiceRemote()
    {
    }

    public void GetHonorRanks(int offset, int limit, HonorRanksRequest request, Action<HonorRanksResponse> callback)
    {
        G.CallAPI(
            "/tire/honor_ranks",
            new Dictionary<string, string> {
                {"offset", offset.ToString()},
                {"limit", limit.ToString()},
            },
            (data) => {
                callback(new HonorRanksResponse(data));
            });
    }

    public void GetHonorMyRanks(HonorMyRanksRequest request, Action<HonorMyRanksResponse> callback)
    {
        G.CallAPI(
            "/tire/honor_my_ranks",
            new Dictionary<string, string> { },
            (data) => {
                callback(new HonorMyRanksResponse(data));
            });
    }
}
}
