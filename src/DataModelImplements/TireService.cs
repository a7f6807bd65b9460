/*
 * Wraps the remote honor-ranking calls. Each call sends a new request through G.tireServiceRemote,
 * converts the returned entries into DataModel.HonorRank objects in the order received, and hands
 * the list, wrapped in a response, to the caller's callback. The callback runs only when the
 * remote service invokes the delegate. One method also returns a configured constant.
 */
using System.Collections.Generic;
using UnityEngine;
using Sisters;
using DataModel;
using DataModelRemote;
using System;

namespace DataModelImplements
{
    public class TireService : ITireService
    {
        public TireService() { }

        /// <summary>
        /// HonorRanksの順位情報のリストと自分の順位情報の指定限界数のリストを表すオブジェクトを返すメソッド
        /// 戦功ランキング用の鯖データの処理を適用
        /// </summary>
        /// <param name="limit">順位のリストの限界数</param>
        /// <param name="callback">HonorRanks APIのクラスから戻ったときのコールバック</param>
        public void GetHonorRanks(int offset, int limit, Action<DataModel.HonorRanksResponse> callback)
        {
            var request = new HonorRanksRequest();
            // offset and limit are passed to the remote call unchanged, with a freshly built
            // request.
            G.tireServiceRemote.GetHonorRanks(offset, limit, request, r =>
            {
                List<DataModel.HonorRank> honorRanks = new List<DataModel.HonorRank>();

                // Each entry keeps its person, rank, points and data position exactly as sent by
                // the server.
                foreach(var element in r.honor_ranks)
                {
                    DataModel.HonorRank honorRank = new DataModel.HonorRank(element.person, element.rank, element.points, element.data_position);
                    honorRanks.Add(honorRank);
                }

                callback(new DataModel.HonorRanksResponse(honorRanks));
            });
        }

        /// <summary>
        /// 自分の順位情報の限界数を限界にしないでリクエストを送り、同盟のデータも取れるようになったHonorMyRankオブジェクトを返すメソッド
        /// </summary>
        /// <param name="callback">HonorMyRank APIのクラスから戻ったときのコールバック</param>
        public void GetHonorMyRanks(Action<DataModel.HonorMyRanksResponse> callback)
        {
            var request = new HonorMyRanksRequest();
            // Unlike GetHonorRanks, no offset or limit is sent.
            G.tireServiceRemote.GetHonorMyRanks(request, r =>
            {
                List<DataModel.HonorRank> honorMyRanks = new List<DataModel.HonorRank>();

                foreach (var element in r.honor_ranks)
                {
                    DataModel.HonorRank honorMyRank = new DataModel.HonorRank(element.person, element.rank, element.points, element.data_position);
                    honorMyRanks.Add(honorMyRank);
                }

                callback(new DataModel.HonorMyRanksResponse(honorMyRanks));
            });
        }

        public int GetTireGoldWinConsecutiveAmount()
        {
            // Read from G.constant on every call, not cached.
            return G.constant.TIRE_GOLD_WIN_CONSECUTIVE_AMOUNT;
        }
    }
}
