/*
 * Lists, sorts and buys shop commodities. Masters from G.shopMRepos are wrapped in new
 * ShopCommodity objects on each call, so every list reflects the current clock and discounts.
 * Commodities paid with alliance points or selling alliance emblems are hidden unless the player
 * is master of their alliance. The purchase-limit counters given at construction serve
 * ShopCommodity's remaining-amount checks and are replaced by the server's lists after each
 * successful Buy.
 */
using Sisters;
using DataModelRemote;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

namespace DataModelImplements
{
		public class ShopService : DataModel.IShopService
		{
				public List<PersonLimitedCommodityCounter> counter { get; private set; }

				public List<AllianceLimitedCommodityCounter> allianceCounter { get; private set; }

				public ShopService (List<PersonLimitedCommodityCounter> counters, List<AllianceLimitedCommodityCounter> aCounter)
				{
						counter = counters;
						allianceCounter = aCounter;
				}

				public IList<DataModel.IShopType> GetShopTypes ()
				{
						// Item and point shops are always listed; the sale shop is added once, and
						// only when some visible commodity has sale time remaining.
						IList<DataModel.IShopType> types = new List<DataModel.IShopType> () {
								new ShopType (Sisters.ShopType.item),
								new ShopType (Sisters.ShopType.point)
						};

						foreach (var shop in G.shopMRepos.GetShopCommodityMasters()) {
								if ((shop.game_element_type == GameElementType.alliance_emblem || shop.cost_type == ShopCostType.alliance_point)
										&& (G.allianceService.MyAlliance == null || G.allianceService.MyAlliance.master_person.id != G.playerService.ID)) {
										continue;
								}

								var newShop = new ShopCommodity (shop);
								if (newShop.SaleRemainingTime > 0) {
										types.Add (new ShopType (Sisters.ShopType.sale));
										break;
								}
						}

						return types;
				}

				public bool ExistsSaleShopCommodity ()
				{
						// Builds the full type list only to look for the sale entry.
						return GetShopTypes ().Any (shopType => shopType.Type == Sisters.ShopType.sale);
				}

				public IList<DataModel.IShopCommodity> GetCommodities (Sisters.ShopType shopType)
				{
						IList<DataModel.IShopCommodity> shops = new List<DataModel.IShopCommodity> ();
						// The sale list scans masters of every shop type and keeps those with a
						// positive SaleRemainingTime.
						if (shopType == Sisters.ShopType.sale) {
								foreach (var shop in G.shopMRepos.GetShopCommodityMasters()) {
										if ((shop.game_element_type == GameElementType.alliance_emblem || shop.cost_type == ShopCostType.alliance_point)
												&& (G.allianceService.MyAlliance == null || G.allianceService.MyAlliance.master_person.id != G.playerService.ID)) {
												continue;
										}

										var newShop = new ShopCommodity (shop);
										if (newShop.SaleRemainingTime > 0) {
												shops.Add (newShop);
										}
								}
								return shops;	
						}

            IList<ShopCommodityMaster> masters;
            masters= G.shopMRepos.GetShopCommodityMasters(shopType);
           
            foreach (var shop in masters) { 
								// Other shops show only masters inside the release window, with
								// the start inclusive and the end exclusive.
								if (shop.release_start > G.Clock.Now || G.Clock.Now >= shop.release_end) {
										continue;
								}

								if ((shop.game_element_type == GameElementType.alliance_emblem || shop.cost_type == ShopCostType.alliance_point)
										&& (G.allianceService.MyAlliance == null || G.allianceService.MyAlliance.master_person.id != G.playerService.ID)) {
										continue;
								}

								shops.Add (new ShopCommodity (shop));
						}

						return shops;
				}

				public IList<DataModel.IShopCommodity> GetSortedCommodities (Sisters.ShopType shopType)
				{
						IList<DataModel.IShopCommodity> commodities = GetCommodities (shopType);

						// Orders sale commodities first, then newcomer ones, then non-discounted
						// before discounted; LINQ ordering is stable, so ties keep repository
						// order.
						return commodities
								.OrderByDescending (t => t.IsSale)
								.ThenByDescending (t => t.IsNewcomer)
								.ThenBy (t => t.IsDiscountSale)
								.ToList ();
				}

				public bool IsSaleItem (int itemId)
				{
						IList<DataModel.IShopCommodity> shops = GetCommodities (Sisters.ShopType.sale);
						return shops.Any (shop => (shop.CategoryId == Sisters.GameElementType.item && shop.CommodityId == itemId));
				}

				public DataModel.ShopClasses.BuyStatus GetStatusBuy (int shopId, int price, int amount)
				{
						var master = G.shopMRepos.GetShopCommodityMaster (shopId);
						var shopCommodity = new ShopCommodity (master);

						// A price that differs from the current Cost means the caller's price is
						// stale, for example after a discount ended, and it is reported as
						// END_OF_PERIOD.
						if (shopCommodity.Cost != price) {
								return DataModel.ShopClasses.BuyStatus.END_OF_PERIOD;
						}

						// Compares Cost times amount with the matching balance; cost types without
						// a case return OK.
						switch (shopCommodity.CostType) {
						case ShopCostType.alliance_point:
								if (shopCommodity.Cost * amount > G.allianceService.MyAlliance.CurrentAlliancePoint) {
										return DataModel.ShopClasses.BuyStatus.ALLIANCE_POINT_NOT_ENOUGH;
								}
								break;

						case ShopCostType.social_point:
								if (shopCommodity.Cost * amount > G.playerService.SocialPoint) {
										return DataModel.ShopClasses.BuyStatus.SOCIAL_POINT_NOT_ENOUGH;
								}
								break;

						case ShopCostType.money:
								if (shopCommodity.Cost * amount > G.playerService.VirtualMoney) {
										return DataModel.ShopClasses.BuyStatus.MONEY_NOT_ENOUGH;
								}
								break;
						}

						return DataModel.ShopClasses.BuyStatus.OK;
				}

				public void Buy (int shopId, int price, int amount, Action<DataModel.ShopClasses.BuyResponse> callback, Action onOutOfPeriod, Action onNotInAlliance, Action onNotMasterOfAlliance, Action onDuplicatedEmblems, Action onEmblemNotExchangable, Action onAlliancePointNotEnough, Action onInPurchaseLimit)
				{
						var master = G.shopMRepos.GetShopCommodityMaster (shopId);
						var shopCommodity = new ShopCommodity (master);

						int beforeMoney = G.playerService.VirtualMoney;
						int beforeSocialPoint = G.playerService.SocialPoint;

						// Sends the caller's price and the commodity amount as computed now, which
						// for ratio commodities depends on current city capacity.
						G.shopServiceRemote.Buy (new ShopBuyRequest (shopId, amount, G.objectiveService.PreAchievedIds, price, shopCommodity.CommodityAmount),
								(res) => {
										// 購入制限
										allianceCounter = res.alliance_limited_commodity_counters;
										// Replacing both counter lists is what makes later
										// LimitedRemainingAmount reads reflect this purchase.
										counter = res.limited_commodity_counters;

										// 所有財産更新
										G.playerService.UpdatePossession (res.possession);
										// アライアンスの所有ポイント更新
										if (res.alliance != null) {
												G.allianceService.SetAlliancePoints (res.alliance.current_alliance_point);
												G.allianceService.SetAllianceEmblem (res.alliance.emblems);
										}

										// アイテム更新
										G.itemService.UpdateItems (res.items);

										// 開封前ボックス更新
										G.rewardService.SetNotOpenedList (res.rewards);

										// 目標条件更新
										foreach (var objectiveStatistic in res.objective_statistics) {
												G.objectiveService.UpdateObjectiveCriteriaTotal (objectiveStatistic.ObjectiveGroup, objectiveStatistic.TotalValue);
										}

										// Runs only after all local state has been updated from
										// the response.
										callback.Invoke (new DataModel.ShopClasses.BuyResponse (master, amount));
								},
								new Dictionary <ErrorCode, Action> () {
										{ ErrorCode.OUT_OF_PERIOD, onOutOfPeriod},
										{ ErrorCode.NOT_IN_ALLIANCE, onNotInAlliance},
										{ ErrorCode.NOT_MASTER_OF_ALLIANCE, onNotMasterOfAlliance},
										{ ErrorCode.DUPLICATED_EMBLEMS, onDuplicatedEmblems},
										{ ErrorCode.EMBLEM_NOT_EXCHANGEABLE, onEmblemNotExchangable},
										{ ErrorCode.ALLIANCE_POINT_NOT_ENOUGH, onAlliancePointNotEnough},
										{ ErrorCode.IN_PURCHASE_LIMIT, onInPurchaseLimit},
						});
				}

				public void GetLogs (Action<IList<DataModel.IShopBuyingLog>> callback)
				{
						// Wraps each returned log entry in a ShopBuyingLog and passes the list on.
						G.shopServiceRemote.GetLogs (new ShopLogsRequest (), (res) => {
								List<DataModel.IShopBuyingLog> logs = new List<DataModel.IShopBuyingLog> ();
								foreach (var log in res.logs) {
										logs.Add (new ShopBuyingLog (log));
								}

								callback.Invoke (logs);
						});
				}
		}
}
