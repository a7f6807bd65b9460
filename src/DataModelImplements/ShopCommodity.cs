/*
 * Wraps one shop commodity master for display and purchase checks. The constructor copies plain
 * fields. Price, amount, sale and stock properties are recomputed on each read from the master and
 * global state: the clock, discounts, city capacity and resources, the player's read list and the
 * shop service's purchase counters. Money-priced, unlimited resource commodities are "ratio"
 * commodities: their amount scales with city capacity and their price follows that amount. Limited
 * commodities reset every num_days_reset_limit days counted from release_start.
 */
using System;
using System.Collections.Generic;

namespace DataModelImplements
{
		public class ShopCommodity : DataModel.IShopCommodity
		{
				/// <summary>
				/// Holds the capacity-scaled amount for this instance's lifetime, so later capacity
				/// changes show only in a new ShopCommodity.
				/// </summary>
				private int? CachedCommodityAmount;

				public ShopCommodity (Sisters.ShopCommodityMaster sister)
				{
						ID = sister.id;
						ReleaseStart = sister.release_start;
						ReleaseEnd = sister.release_end;
						CategoryId = sister.game_element_type;
						CommodityId = sister.element_m_id;
						CostType = sister.cost_type;
						Limited = sister.buying_limit;
						LimitedResetDay = sister.num_days_reset_limit;
						NewcomerHours = sister.newcomer_hours;
						Graphic = sister.graphic;
						Atlas = sister.atlas;
						master = sister;
				}

				public int ID { get; private set; }

				/// <summary>
				/// Reading the description also marks the commodity as read, so IsNew becomes false
				/// afterwards.
				/// </summary>
				public string Description {
						get { 
								ToRead ();
								return master.Description;
						}
				}

				public int ReleaseStart { get; private set; }

				public int ReleaseEnd { get; private set; }

				public Sisters.GameElementType CategoryId { get; private set; }

				public int? CommodityId { get; private set; }

				public Sisters.ShopCostType CostType { get; private set; }

				public int? Limited { get; private set; }

				public int? LimitedResetDay { get; private set; }

				public int? NewcomerHours { get; private set; }

				public string Graphic { get; private set; }

				public Sisters.AtlasType Atlas { get; private set; }
		
				public string Name { 
						get { 
								if (master.shop_title != null) {
										return master.ShopTitle;
								}
								// Falls back to the item master name, so CommodityId must then
								// refer to an item.
								return G.itemMRepos.GetItemMaster ((int)CommodityId).Name;
						}
				}

				/// <summary>
				/// True only for money-priced commodities with no buying limit that sell food,
				/// wood, stone or gold.
				/// </summary>
				public bool IsRatioCommondity {
						get {
								return ((CostType == Sisters.ShopCostType.money) && !IsLimitedSale &&
										(master.game_element_type == Sisters.GameElementType.food || master.game_element_type == Sisters.GameElementType.wood ||
										master.game_element_type == Sisters.GameElementType.stone || master.game_element_type == Sisters.GameElementType.gold));
						}
				}

				public int DefaultCost {
						get {
								if (IsRatioCommondity) {
										return DataModel.ResourceSet.BuyingCost (CommodityAmount);
								}
								return master.default_cost;
						}
				}

				/// <summary>
				/// For ratio commodities, discount.cost is a percentage of DefaultCost with a floor
				/// of 1: a DefaultCost of 250 and discount.cost of 40 give 100. For all other
				/// commodities, discount.cost is the absolute price.
				/// </summary>
				public int Cost {
						get {
								if (discount != null) {
										if (IsRatioCommondity) {
												return Math.Max ((DefaultCost * discount.cost) / 100, 1);
										}
										return discount.cost;
								}
								return DefaultCost;
						}
				}

				public IList<DataModel.IPackItem> Packs {
						get {
								if (CategoryId == Sisters.GameElementType.shop_pack) {
										List<DataModel.IPackItem> packs = new List<DataModel.IPackItem>();

										foreach (Sisters.ShopPackSetMaster pack in G.shopMRepos.GetShopPackSetMasters ((int)CommodityId)) {
												packs.Add (new PackItem (pack));
										}

										return packs;
								}

								return null;
						}
				}

				public int CommodityAmount {
						get {
								if (IsRatioCommondity) {
										if (!CachedCommodityAmount.HasValue) {
												// Here commodity_amount is a percentage of capacity:
												// a capacity of 20000 and commodity_amount of 10
												// give 2000, with integer division truncating.
												CachedCommodityAmount = G.city.Capacity.GetComponentValue (master.game_element_type) * master.commodity_amount / 100;
										}
										return CachedCommodityAmount.Value;
								}
								return master.commodity_amount;
						}
				}

				public int CommodityRatioAmount {
						get {
								if (IsRatioCommondity) {
										return master.commodity_amount;
								}
								return 0;
						}
				}

				/// <summary>
				/// Uses the same per-category ownership rules as PackItem.HasAmount.
				/// </summary>
				public int HasAmount {
						get {
								if (CategoryId == Sisters.GameElementType.item) {
										DataModel.IMyItem item = G.itemService.GetItemById ((int)CommodityId);
										if (item == null) {
												return 0;
										} else {
												return item.Amount;
										}
								} else if (CategoryId == Sisters.GameElementType.food) { 
										return G.city.Resource.Food;
								} else if (CategoryId == Sisters.GameElementType.gold) { 
										return G.city.Resource.Gold;
								} else if (CategoryId == Sisters.GameElementType.stone) { 
										return G.city.Resource.Stone;
								} else if (CategoryId == Sisters.GameElementType.wood) { 
										return G.city.Resource.Wood;
					} else if (CategoryId == Sisters.GameElementType.shop_pack) { 
										return 0;
								} else if (CategoryId == Sisters.GameElementType.alliance_emblem) { 
										if (G.allianceService.MyAlliance != null) {
												if (G.allianceService.MyAlliance.emblems.Contains ((int)CommodityId)) {
														return 1;
												}
										}
								}
								return 0;
						}
				}

				public bool IsNew {
						get {
								// Commodities released more than 31536000 seconds before now are
								// never new; newer ones stay new until their ID is in ShopNew.
								if (ReleaseStart < G.Clock.Now - 31536000L) {
										return false;
								}

								var newList = G.personDataService.ShopNew;
								if (newList == null || !newList.Contains (ID)) {
										return true;
								}
								return false;
						}
				}

				/// <summary>
				/// Appends this ID and writes the list back, creating the list when the stored one
				/// is null.
				/// </summary>
				public void ToRead ()
				{
						var newList = G.personDataService.ShopNew;
						if (newList == null) {
								newList = new List<long> ();
						}
						newList.Add (ID);
						G.personDataService.ShopNew = newList;
				}

				public bool IsNewcomer {
						get {
								return master.newcomer_hours.GetValueOrDefault () != 0;
						}
				}

				/// <summary>
				/// Newcomer offers run for newcomer_hours from the player's creation time. For
				/// example, 24 hours for a player created 3600 seconds ago leave 86400 - 3600 =
				/// 82800 seconds.
				/// </summary>
				public int NewcomerRemainingTime {
						get {
								if (!IsNewcomer) {
										return 0;
								}

								int now = (int)(G.Clock.Now - G.playerService.CreatedAt);
								int span = master.newcomer_hours.Value * 3600;
								return Math.Max (span - now, 0);
						}
				}

				public bool IsSale {
						get {
								return (IsLimitedSale || IsDiscountSale || IsNewcomer || master.shop_type == Sisters.ShopType.sale);
						}
				}

				public int SaleRemainingTime {
						get {
								if (!IsSale) {
										return 0;
								}

								// A discount end takes precedence over the newcomer window, which
								// takes precedence over release_end; negative results clamp to 0.
								int result = 0;
								if (IsDiscountSale) {
										result = DiscountRemainingTime;
								} else if (IsNewcomer) {
										result = NewcomerRemainingTime;
								} else {
										result = ReleaseEnd - (int)G.Clock.Now;
								}

								return result > 0 ? result : 0;
						}
				}

				public bool IsLimitedSale {
						get {
								return master.buying_limit.GetValueOrDefault () != 0;
						}
				}

				public int LimitedRemainingTimeInToday {
						get {
								if (!IsLimitedSale) {
										return 0;
								}

								// Returns seconds until the next reset, capped at release_end. For
								// example, with now at T, the next reset at T + 3600 and
								// release_end at T + 600, the result is 600.
								int diff = LastResetDate + master.num_days_reset_limit.Value * 24 * 60 * 60;
								diff = Math.Min (diff, master.release_end) - (int)G.Clock.Now;

								return diff > 0 ? diff : 0;
						}
				}

				/// <summary>
				/// Alliance-point commodities count against the alliance counters, all others
				/// against the player's. A missing or expired counter means the full limit is
				/// available; otherwise a limit of 5 with 2 bought leaves 3.
				/// </summary>
				public int LimitedRemainingAmount {
						get {
								if (!IsLimitedSale) {
										return 0;
								} else if (CostType == Sisters.ShopCostType.alliance_point) {
										IList<Sisters.AllianceLimitedCommodityCounter> counters = G.shopService.allianceCounter;
										Sisters.AllianceLimitedCommodityCounter counter = null;
										foreach (Sisters.AllianceLimitedCommodityCounter c in counters) {
												if (c.shop_commodity_m_id == ID) {
														counter = c;
														break;
												}
										}
										if (counter == null || IsOverLimitedResetTime (counter.last_reset_date)) {
												return (int)master.buying_limit;
										} else {
												return (int)master.buying_limit - counter.amount;
										}
								}
								IList<Sisters.PersonLimitedCommodityCounter> counters2 = G.shopService.counter;
								Sisters.PersonLimitedCommodityCounter counter2 = null;
								foreach (Sisters.PersonLimitedCommodityCounter c in counters2) {
										if (c.shop_commodity_m_id == ID) {
												counter2 = c;
												break;
										}
								}
								if (counter2 == null || IsOverLimitedResetTime (counter2.last_reset_date)) {
										return (int)master.buying_limit;
								} else {
										return (int)master.buying_limit - counter2.amount;
								}
						}
				}

				private bool IsOverLimitedResetTime (long lastResetDate)
				{
						bool isBeyond = false;
						if (G.Clock.Now >= (lastResetDate + ((long)master.num_days_reset_limit * TimeUtil.DAY_SECS))) {
								isBeyond = true;
						}
						return isBeyond;
				}

				public bool IsOutOfStock {
						get { 
								return master.buying_limit.GetValueOrDefault () != 0 && LimitedRemainingAmount == 0;
						}
				}

				public int NextResetDate {
						get {
								return LastResetDate + ((int)master.num_days_reset_limit * 24 * 60 * 60);
						}
				}

				/// <summary>
				/// Resets fall every num_days_reset_limit days after release_start, keeping its
				/// time of day. With release on day 100, now on day 107 and a 3-day period,
				/// diffDays is 7 and times is 2, so the last reset is release_start plus 6 days.
				/// Limited commodities need num_days_reset_limit set and non-zero.
				/// </summary>
				public int LastResetDate {
						get {
								if (!IsLimitedSale) {
										return 0;
								}

								int diffDays = TimeUtil.TotalDaysInAoeTime (G.Clock.Now) - TimeUtil.TotalDaysInAoeTime (master.release_start);
								if (diffDays <= 0) {
										return master.release_start;
								}

								long times = diffDays / (long)master.num_days_reset_limit;
								return (int)(master.release_start + (times * (int)master.num_days_reset_limit * TimeUtil.DAY_SECS));
						}
				}

				public bool IsDiscountSale {
						get {
								return (discount != null);
						}
				}

				/// <summary>
				/// Without a discount, sale-type commodities still report the time left until
				/// release_end.
				/// </summary>
				public int DiscountRemainingTime {
						get {
								if (discount != null) {
										return Math.Max ((int)(discount.end - G.Clock.Now), 0);
								} else if (master.shop_type == Sisters.ShopType.sale) {
										return Math.Max ((int)(ReleaseEnd - G.Clock.Now), 0);
								}
								return 0;
						}
				}

				public Sisters.ShopCommodityMaster master { get; private set; }

				/// <summary>
				/// Queried on every access with the current clock, so discounts start and end
				/// without rebuilding this object; null means no discount is active.
				/// </summary>
				private Sisters.ShopDiscountMaster discount {
						get {
								return G.shopMRepos.GetShopDiscountMaster (master.id, G.Clock.Now);
						}
				}

				public bool IsOverCapacity {
						get {
								return false;
						}
				}
		}
}
