/*
 * Sends deck, page-purchase, enchant-merge and hero-sale requests through G.CallAPI. Every method
 * except DeckSet first calls G.interiorServiceRemote.Save with isForce false and makes its own
 * request only inside the callback that Save is given. Callbacks are invoked without null checks.
 * MergeEnchant is the only method here that passes an error map.
 */
namespace DataModelRemoteImplements
{
	using System;
	using System.Collections.Generic;
	using Sisters;
	using DataModel.TroopsClasses;
	using DataModelRemote;
	using DataModelImplements;
	using MiniJSON;

	public class DeckServiceRemote:IDeckServiceRemote
	{
		public DeckServiceRemote () { }
		/// <summary>
		/// /deck/set
		/// </summary>
		public void DeckSet(DeckSetRequest request, List<int> preAchievedIds, Action<Sisters.DeckSetResponse> callback)
		{
			// Each deck serializes itself, and the list is wrapped under a "decks" key, so
			// decks_json is an object {"decks":[...]} rather than a bare array.
			var dataArray = new List<Dictionary<string, object>>();
			foreach (var deck in request.Decks)
			{
				dataArray.Add(deck.Serialize());
			}
			System.Collections.Generic.Dictionary<string, object> ser_list = new Dictionary<string, object>();
			ser_list.Add("decks", dataArray);

			G.CallAPI(
				"/deck/set",
				new Dictionary<string, string>{
					{ "decks_json",Json.Serialize(ser_list)},
					{ "objective_ids", Json.Serialize(preAchievedIds) },
				},
				(data) => {
					callback(new Sisters.DeckSetResponse(data));
				},
				null
			);
		}

		/// <summary>
		/// /deck/buy_enable_page
		/// </summary>
		public void DeckBuyEnablePage(DeckBuyEnablePageRequest request, Action<Sisters.DeckBuyEnablePageResponse> callback)
		{
			// セーブ処理
			G.interiorServiceRemote.Save(()=>{
				// The parameter map is empty; this request is made only when Save invokes this
				// callback.
				G.CallAPI(
					"/deck/buy_enable_page",
					new Dictionary<string, string>{
				},
					(data) => {
						callback(new Sisters.DeckBuyEnablePageResponse(data));
					},
					null
				);
			},false);
		}

		public void MergeEnchant(MergeEnchantRequest request, Action<Sisters.MergeEnchantResponse> callback, Dictionary<ErrorCode, Action> errorCallback)
		{
			// セーブ処理
			G.interiorServiceRemote.Save(()=>{

				// These parameters are built inside the save callback, so request is read when
				// that callback runs, not at the moment MergeEnchant is called. is_event is sent
				// as "1" or "0".
				var requestParams = new Dictionary<string, string>{
					{ "person_hero_id", request.BaseHeroId.ToString()},
					{ "item_ids", Json.Serialize(request.ItemIds)},
					{ "is_event", request.IsEventNow ? "1" : "0"},
					{ "objective_ids", Json.Serialize(request.preAchievedIds) }
				};

				G.CallAPI(
					"/merge/enchant",
					requestParams,
					(data) => {
						callback(new Sisters.MergeEnchantResponse(data));
					},errorCallback
				);
			},false);
		}
		
		public void SellHero(SellHeroRequest request, System.Action<Sisters.HeroSellResponse> callback)
		{
			G.interiorServiceRemote.Save(()=>{
				// The hero ids go as one JSON array under hero_ids_json, and no error map is
				// passed.
				G.CallAPI("/hero/sell", new System.Collections.Generic.Dictionary<string, string>
				          {
					{ "hero_ids_json", MiniJSON.Json.Serialize(request.PersonHeroIds) },
				}, (data) => {
					callback(new Sisters.HeroSellResponse(data));
				}, null);
			},false);
		}
	}
}
