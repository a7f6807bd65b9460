/*
 * Wraps the remote shop and store purchase services. The three money log methods each send their
 * own log request and use a different part of the response: spent entries, received entries, or
 * the summary turned into a MoneyBalance. Apple and Google purchases send the receipt or signed
 * data to the server. On success they replace the player's possession from the response before
 * calling back.
 */
using System;
using System.Collections.Generic;
using DataModel;
using Sisters;
using DataModelRemote;

namespace DataModelImplements
{
	public class PurchaseService : IPurchaseService
	{
		public PurchaseService()
		{
		}

		public void GetConsumeLogs(Action<IList<IConsumeMoneyLog>> callback)
		{
			G.shopServiceRemote.GetMoneyLogs(new ShopMoneyLogsRequest(), delegate(ShopMoneyLogsResponse res) {
				var list = new List<IConsumeMoneyLog>();
				// Each spent entry is added as is, in response order.
				foreach (var h in res.spent) {
					list.Add(h);
				}
				callback(list);
			});
		}

		public void GetGainLogs(Action<IList<IGainMoneyLog>> callback)
		{
			G.shopServiceRemote.GetMoneyLogs(new ShopMoneyLogsRequest(), delegate(ShopMoneyLogsResponse res) {
				var list = new List<IGainMoneyLog>();
				foreach (var h in res.received) {
					list.Add(h);
				}
				callback(list);
			});
		}

		public void GetMoneyBalance(Action<IMoneyBalance> callback)
		{
			G.shopServiceRemote.GetMoneyLogs(new ShopMoneyLogsRequest(), delegate(ShopMoneyLogsResponse res) {
				// The summary entries are split into free and payment totals by MoneyBalance.
				callback(new MoneyBalance(res.summary));
			});
		}

		public void ApplePurchase(string receipt, Action callback, Action errorCallback)
		{
			G.applePurchaseServiceRemote.Purchase(new ApplePurchaseRequest(receipt),
				delegate (ApplePurchaseResponse response) {
					// Possession is refreshed before the callback so callers see the new balance.
					// A PURCHASE_FAILURE error calls errorCallback instead.
					G.playerService.UpdatePossession(response.possession);
					callback();
				},
				new Dictionary<ErrorCode, Action> {
					{ ErrorCode.PURCHASE_FAILURE, errorCallback },
				}
			);
		}

		public void GooglePurchase(string signedData, string signature, Action callback, Action errorCallback)
		{
			G.googlePurchaseServiceRemote.Purchase(new GooglePurchaseRequest(signedData, signature),
				delegate (GooglePurchaseResponse response) {
					// Same flow as the Apple purchase, using the signed data and signature.
					G.playerService.UpdatePossession(response.possession);
					callback();
				},
				new Dictionary<ErrorCode, Action> {
					{ ErrorCode.PURCHASE_FAILURE, errorCallback },
				}
			);
		}
	}
}
