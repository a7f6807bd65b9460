/*
 * Holds one Sisters.ShopType value behind the DataModel.IShopType interface.
 */
using Sisters;

namespace DataModelImplements
{
		public class ShopType : DataModel.IShopType
		{
				public ShopType (Sisters.ShopType shopTypeId)
				{
						Type = shopTypeId;
				}

				public Sisters.ShopType Type { get; private set; }
		}
}
