/*
 * Describes one entry of a shop pack built from a ShopPackSetMaster: its element type, optional
 * element id, amount and display name. HasAmount reads the player's current holding of that
 * element from global state on every access.
 */
using Sisters;
using System;
using UnityEngine;

namespace DataModelImplements
{
    class PackItem : DataModel.IPackItem
    {
        public PackItem(ShopPackSetMaster pack)
        {
            CategoryId = pack.game_element_type;
            CommodityId = pack.element_m_id;
            CommodityAmount = pack.amount;
            // Elements without a master id are named by their type alone.
            CommodityName = pack.element_m_id.HasValue ? G.gameElementDictionary.GetName(pack.game_element_type, pack.element_m_id.Value) : G.gameElementDictionary.GetName(pack.game_element_type);
        }

        public GameElementType CategoryId { get; private set; }

        public int? CommodityId { get; private set; }

        public string CommodityName { get; private set; }

        public int CommodityAmount { get; private set; }

        /// <summary>
        /// Returns the owned item count, the city's stock for food, gold, stone and wood, or 1 if
        /// the player's alliance holds the emblem. Packs, missing items and any other type give 0.
        /// Item and emblem entries need CommodityId set, because casting a null int? throws
        /// InvalidOperationException.
        /// </summary>
        public int HasAmount
        {
            get
            {
                if (CategoryId == GameElementType.item)
                {
                    var item = G.itemService.GetItemById((int)CommodityId);
                    if (item == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return item.Amount;
                    }
                }
                else if (CategoryId == GameElementType.food)
                {
                    return G.city.Resource.Food;
                }
                else if (CategoryId == GameElementType.gold)
                {
                    return G.city.Resource.Gold;
                }
                else if (CategoryId == GameElementType.stone)
                {
                    return G.city.Resource.Stone;
                }
                else if (CategoryId == GameElementType.wood)
                {
                    return G.city.Resource.Wood;
                }
                else if (CategoryId == GameElementType.shop_pack)
                {
                    return 0;
                }
                else if (CategoryId == GameElementType.alliance_emblem)
                {
                    if (G.allianceService.MyAlliance != null)
                    {
                        if (G.allianceService.MyAlliance.emblems.Contains((int)CommodityId))
                        {
                            return 1;
                        }
                    }
                }
                return 0;
            }
        }
    }
}
