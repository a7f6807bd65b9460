/*
 * Implements the iOS billing backend on top of AbstractBilling, passing the four default purchase
 * delegates and a logger for this class to the base. Resume runs a QueryContext with a null
 * product list and only logs the outcome. IsBillingSupported always reports support with an empty
 * error. Purchased products whose request failed are kept in a list, at most one entry per
 * receipt.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Jackpot.Billing
{
	internal class BillingIos : AbstractBilling
	{
		/// <summary>
		/// Created empty in the constructor and filled by HandleFailurePurchasedRequestProduct,
		/// with entries unique by receipt.
		/// </summary>
		protected List<PurchasedProduct> FailurePurchasedRequestProducts;

		public BillingIos(PrePurchaseRequestDelegate defaultPrePurchaseRequest, PurchasedRequestDelegate defaultPurchasedRequest, SuccessPurchaseDelegate defaultSuccessPurchase, FailurePurchaseDelegate defaultFailurePurchase) : base(Jackpot.Logger.Get<BillingIos>(), defaultPrePurchaseRequest, defaultPurchasedRequest, defaultSuccessPurchase, defaultFailurePurchase)
		{
			FailurePurchasedRequestProducts = new List<PurchasedProduct>();
		}

		public override void Dispose()
		{
			// Repeat calls return early, and only the Disposed flag is changed.
			if (Disposed)
			{
				return;
			}

			Disposed = true;
		}

		public override void Resume()
		{
            new QueryContext()
			    .OnQueryRequest(
			        delegate(Action<List<string>> startQuery, Action<QueryError> failureQuery)
			        {
			            // The query is started with null rather than a list of product ids, and
			            // failureQuery is not called here.
			            startQuery(null);
			        }
			    ).OnSuccess(delegate(List<Product> products) {
			        Logger.Debug("no pending products");
			    }).OnFailure(delegate(QueryError error) {
			        Logger.Debug("resumed.");
			    }).Execute ();
		}

		protected override void QueryProductsCore(List<string> productIds)
		{
		}

		static QueryRequestDelegate dds;
		public override Tuple<bool, string> IsBillingSupported() 
		{
			bool result = true;
			string error = string.Empty;

			return Tuple.Create(result, error);
		}

		protected override void PurchaseCore(PrePurchaseProduct prePurchaseProduct)
		{
		}

		protected override void FinishPurchaseCore(PurchasedProduct purchasedProduct)
		{
		}

		protected override void ReQueryProductsCore(string productId, Action<Product> completeReQuery)
		{
		}

		protected override void HandleFailurePurchasedRequestProduct(PurchasedProduct purchasedProduct) 
		{
			// Receipts are compared for equality, so a second failure for the same receipt leaves
			// the list unchanged.
			if (FailurePurchasedRequestProducts.Find(product => product.Receipt == purchasedProduct.Receipt) == null)
			{
				FailurePurchasedRequestProducts.Add(purchasedProduct);
			}
		}
	}
}
