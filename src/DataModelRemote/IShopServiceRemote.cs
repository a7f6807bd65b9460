/*
 * Sends shop purchases and fetches general and money logs as request objects. Only Buy takes an
 * ErrorCode handler map.
 */
namespace DataModelRemote
{
	using System;
	using System.Collections.Generic;
	using Sisters;

	public interface IShopServiceRemote
	{
		void Buy(ShopBuyRequest request, Action<ShopBuyResponse> callback, Dictionary<ErrorCode, Action> errorCallback);
		void GetLogs(ShopLogsRequest request, Action<ShopLogsResponse> callback);
		void GetMoneyLogs(ShopMoneyLogsRequest request, Action<ShopMoneyLogsResponse> callback);
	}
}
