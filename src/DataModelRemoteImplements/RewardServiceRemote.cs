/*
 * Calls the reward endpoints. The two list calls request /reward/not_opened_list and
 * /reward/opened_history with no parameters. Retrieve first runs G.interiorServiceRemote.Save, and
 * only inside that save's completion callback does it build and send the retrieve request. The
 * retrieve request is therefore never sent until the save calls back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Sisters;
using DataModelRemote;
using DataModelImplements;
using MiniJSON;

namespace DataModelRemoteImplements
{
public class RewardServiceRemote : IRewardServiceRemote
{
    public RewardServiceRemote()
    {
    }
    public void NotOpenedList(Action<RewardNotOpenedListResponse> callback)
    {
        G.CallAPI(
            "/reward/not_opened_list",
            new Dictionary<string, string> { },
            data => {
                callback(new RewardNotOpenedListResponse(data));
            });
    }
    public void OpenedHistory(Action<RewardOpenedHistoryResponse> callback)
    {
        G.CallAPI(
            "/reward/opened_history",
            new Dictionary<string, string> { },
            data => {
                callback(new RewardOpenedHistoryResponse(data));
            });
    }
    public void Retrieve(
        IList<long> rewardIds,
        List<int> preAchievedIds,
        Action<RewardRetrieveResponse> callback)
    {
        G.interiorServiceRemote.Save(() => {
            // Joins the ids with commas and no spaces, so [5, 9, 12] becomes "5,9,12"; an empty
            // list sends an empty string.
            var rewardIdsSb = new System.Text.StringBuilder();
            for (int i = 0; i < rewardIds.Count; i++) {
                if (i != 0) rewardIdsSb.Append(',');
                rewardIdsSb.Append(rewardIds[i]);
            }
            G.CallAPI(
                "/reward/retrieve",
                new Dictionary<string, string> {
                    {"reward_ids", rewardIdsSb.ToString()},
                    {"objective_ids", Json.Serialize(preAchievedIds)},
                },
                data => {
                    callback(new RewardRetrieveResponse(data));
                });
        });
    }
}
}
