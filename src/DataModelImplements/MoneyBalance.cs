/*
 * Builds a money balance either from two given totals or from a list of money queue entries.
 * Entries on the `all` platform count as free money and every other entry counts as payment money.
 * Payment entries are also grouped into breakdown rows keyed by product ID and master price. With
 * the two-integer constructor, BreakDowns stays null.
 */
using System.Collections.Generic;
using DataModel;
using Sisters;

namespace DataModelImplements
{
	public class MoneyBalance : IMoneyBalance
	{
		public MoneyBalance(int free, int payment)
		{
			FreeMoney = free;
			PaymentMoney = payment;
		}

		public MoneyBalance(IList<VirtualMoneyQueue> queues)
		{
			FreeMoney = 0;
			PaymentMoney = 0;

			foreach (var q in queues) {
				if (q.platform == PlatformType.all) {
					FreeMoney += q.money;
					continue;
				}
				PaymentMoney += q.money;
			}

			BreakDowns = new List<MoneyBreakDown>();
			string productID = null;
			string price = null;
			MoneyBreakDown selected = null;
			foreach (var q in queues) {
				var product = G.purchaseMRepos.GetAppleProductMaster(q.product_id);
				if (q.platform == PlatformType.all) {
					continue;
				}
				// Only adjacent entries merge into one row. For example, products A, A, B, A give
				// three rows: A with two entries, B, then A again.
				if (productID != q.product_id || price != product.price.ToString()) {
					productID = q.product_id;
					price = product.price.ToString();
					selected = new MoneyBreakDown(product.Name, product.amount, price, 0);
					BreakDowns.Add(selected);
				}
				selected.TotalBalance += q.money;
			}
		}

		#region IMoneyBalance implementation

		public int TotalMoney {
			get {
				return FreeMoney + PaymentMoney;
			}
		}

		public int FreeMoney {
			get;
			private set;
		}

		public int PaymentMoney {
			get;
			private set;
		}

		public IList<MoneyBreakDown> BreakDowns {
			get;
			private set;
		}

		#endregion
	}
}
