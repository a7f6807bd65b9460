/*
 * Carries one merchandise item from detail display to a finished purchase. For virtual items,
 * Confirm opens a purchase dialog, and Buy runs a local status check before ShopService.Buy, whose
 * success or failure callbacks show dialogs. Physical items skip that dialog, may ask age and
 * permission questions, and then go to the platform billing purchase. Both success paths end in
 * ShowNotification, which calls buyingCallback when the notice finishes, while some failure
 * dialogs call errorCallback on close. Dispose clears the product and stops the indicator.
 */
using System;
using DataModel;
using DataModel.ShopClasses;
using Jackpot.Billing;

public class ShopBuyingProtcol : IDisposable
{
	private IMerchandise product;

	/// <summary>
	/// Unit price passed to the detail dialog, the purchase dialog, the status check and the buy
	/// request.
	/// </summary>
	private int previewCost;

	/// <summary>
	/// Guards Dispose so that its work runs only once.
	/// </summary>
	private bool isAlreadyDispose;

	private Action buyingCallback;

	private Action errorCallback;

	/// <summary>
	/// Type test on product. After Dispose clears product, both tests are false, so ShowDetail,
	/// Confirm and Buy do nothing.
	/// </summary>
	private bool isVirtual
	{
		get
		{
			return this.product != null && this.product is VirtualMerchandise;
		}
	}

	private bool isPhysical
	{
		get
		{
			return this.product != null && this.product is PhysicalMerchandise;
		}
	}

	/// <summary>
	/// Both callbacks are optional; Finish and ErrorFinish check them for null before invoking.
	/// </summary>
	public ShopBuyingProtcol(IMerchandise product, int previewCost, Action buyingCallback = null, Action errorCallback = null)
	{
		this.product = product;
		this.previewCost = previewCost;
		this.buyingCallback = buyingCallback;
		this.errorCallback = errorCallback;
	}

	public void ShowDetail()
	{
		if (this.product == null)
		{
			new Exception("product is null..");
		}
		// Only virtual items have a detail dialog; for physical items this method shows nothing.
		if (this.isVirtual)
		{
			VirtualMerchandise commodity = this.product as VirtualMerchandise;
			DetailDialog.ShowShop(commodity, this.previewCost);
		}
	}

	public void Confirm()
	{
		if (this.product == null)
		{
			new Exception("product is null..");
		}
		if (this.isVirtual)
		{
			VirtualMerchandise commodity = this.product as VirtualMerchandise;
			// The dialog is set up in the spawn callback, once its GameObject exists, and receives
			// the cost and both callbacks.
			UISceneManager.Instance.AddScreen("Prefabs/Shop/ShopPurchaseDialog", new TransitionDialog(), Daughters.CategoryEnum.Shop, delegate(UnityEngine.GameObject go)
			{
				go.GetComponent<ShopPurchaseDialog>().Setup(commodity, this.previewCost, this.buyingCallback, this.errorCallback);
			});
		}
		else if (this.isPhysical)
		{
			// Physical items have no confirmation dialog and go straight to Buy.
			this.Buy();
		}
	}

	public void Buy()
	{
		if (this.product == null)
		{
			new Exception("product is null..");
		}
		if (this.isVirtual)
		{
			VirtualMerchandise virtualMerchandise = this.product as VirtualMerchandise;
			// num is the quantity. The buy request and the shortage calculation use it, while the
			// status check is passed a literal 1.
			int num = 1;
			BuyStatus statusBuy = Model.Instance.D.ShopService.GetStatusBuy(virtualMerchandise.product.ID, this.previewCost, 1);
			string message = null;
			// The status is checked before any request is sent. Only OK sends one; the other
			// listed statuses show a message locally, and any unlisted status does nothing.
			switch (statusBuy)
			{
			case BuyStatus.OK:
				UISceneManager.StartIndicator(true);
				// The indicator started here is stopped by whichever success or failure callback
				// the service calls.
				Model.Instance.D.ShopService.Buy(virtualMerchandise.product.ID, this.previewCost, num, new Action<BuyResponse>(this.BuyVirtualComplete), new Action(this.OnOutOfPeriod), new Action(this.OnNotInAlliance), new Action(this.OnNotMasterOfAlliance), new Action(this.OnDuplicatedEmblems), new Action(this.OnEmblemNotExchangable), new Action(this.OnAlliancePointNotEnough), new Action(this.OnInPurchaseLimit));
				break;
			case BuyStatus.MONEY_NOT_ENOUGH:
				message = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_SHORTAGE_GEM_DES");
				// The message is filled in with the shortfall. For example, previewCost 300, num 1
				// and 120 virtual money gives 180.
				message = string.Format(message, this.previewCost * num - Model.Instance.D.PlayerService.VirtualMoney);
				SimpleBuyingDialog.ShowVirtualMoney(message, null, null);
				break;
			case BuyStatus.SOCIAL_POINT_NOT_ENOUGH:
				message = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_SHORTAGE_ALLIANCE_POINT_DES");
				// Shows only the description, with the default positive button and an empty close
				// handler, so neither callback runs.
				UICommonDialog.Show(message, UICommonDialog.ButtonType.Positive, delegate(UICommonDialog.ButtonType t)
				{
				}, true, null);
				break;
			case BuyStatus.ALLIANCE_POINT_NOT_ENOUGH:
				this.OnAlliancePointNotEnough();
				break;
			case BuyStatus.END_OF_PERIOD:
				this.OnOutOfPeriod();
				break;
			}
		}
		else if (this.isPhysical)
		{
			// Age confirmation is asked only when the player service requires it; otherwise the
			// platform purchase starts right away.
			if (Model.Instance.D.PlayerService.IsAdultConfirmRequired)
			{
				this.ConfirmIsAdult();
			}
			else
			{
				this.StartPurchase();
			}
		}
	}

	private void ConfirmIsAdult()
	{
		// A Positive answer leads to the permission question. Any other answer sets
		// PersonData.IsAdult to true and starts the purchase directly.
		UICommonDialog.Show(Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_CONFIRM_IS_ADULT_DES"), Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_CONFIRM_IS_ADULT_YES"), Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_CONFIRM_IS_ADULT_NO"), null, UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative, delegate(UICommonDialog.ButtonType t)
		{
			if (t == UICommonDialog.ButtonType.Positive)
			{
				this.ConfirmIsPermitted();
			}
			else
			{
				Model.Instance.D.PersonData.IsAdult = true;
				this.StartPurchase();
			}
		}, true, null);
	}

	private void ConfirmIsPermitted()
	{
		// A Positive answer starts the purchase. Otherwise a message dialog appears, nothing is
		// bought and neither callback is invoked.
		UICommonDialog.Show(Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_CONFIRM_IS_PERMITTED_DES"), Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_CONFIRM_IS_PERMITTED_YES"), Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_CONFIRM_IS_PERMITTED_NO"), null, UICommonDialog.ButtonType.Positive | UICommonDialog.ButtonType.Negative, delegate(UICommonDialog.ButtonType t)
		{
			if (t == UICommonDialog.ButtonType.Positive)
			{
				this.StartPurchase();
			}
			else
			{
				UICommonDialog.Show(DataModelImplements.G.uiDicMapping.Get("ERROR_DIALOG_PURCHASE_PERMITTION_REQUIRED"), UICommonDialog.ButtonType.Positive, delegate(UICommonDialog.ButtonType type)
				{
				}, true, null);
			}
		}, true, null);
	}

	private void StartPurchase()
	{
		// Without billing support, or when the product or its store product is missing, the method
		// returns with no indicator and no dialog.
		if (BillingService.Instance.IsBillingSupported())
		{
			PhysicalMerchandise physicalMerchandise = this.product as PhysicalMerchandise;
			if (physicalMerchandise == null || physicalMerchandise.product == null)
			{
				return;
			}
			if (physicalMerchandise.product.Product == null)
			{
				return;
			}
			UISceneManager.StartIndicator(true);
			// Success goes to BuyPurchaseComplete and failure to OnPurchaseError; both stop the
			// indicator started just above.
			DefaultPurchaseCommand.Instance.Purchase(physicalMerchandise.product.Product, new Action(this.BuyPurchaseComplete), new Action<PurchaseError>(this.OnPurchaseError));
		}
	}

	/// <summary>
	/// The BuyResponse is not read; the completion text depends only on the product category.
	/// </summary>
	private void BuyVirtualComplete(BuyResponse response)
	{
		this.ShowNotification();
	}

	private void BuyPurchaseComplete()
	{
		this.ShowNotification();
	}

	private void ShowNotification()
	{
		UISceneManager.StopIndicator();
		// Categories other than the four listed leave the message empty.
		string message = string.Empty;
		switch (this.product.Category)
		{
		case ShopBase.CategoryType.Gem:
			message = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_COMPLETE_BUY_GEM_DES");
			break;
		case ShopBase.CategoryType.Item:
			message = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_COMPLETE_BUY_ITEM_DES");
			break;
		case ShopBase.CategoryType.Point:
			message = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_COMPLETE_EXCHANGE_DES");
			break;
		case ShopBase.CategoryType.Sale:
			message = Model.Instance.D.UIDicMapping.Get("SHOP_DIALOG_COMPLETE_BUY_SALE_DES");
			break;
		}
		// buyingCallback runs from the notification's completion delegate, while the resource
		// labels are refreshed right away.
		UISceneManager.Instance.ShowNotificationText(message, delegate
		{
			this.Finish();
		}, true);
		UISceneManager.Instance.ResourcesUI.RefreshLabels();
	}

	private void Finish()
	{
		if (this.buyingCallback == null)
		{
			return;
		}
		this.buyingCallback();
	}

	private void ErrorFinish()
	{
		if (this.errorCallback == null)
		{
			return;
		}
		this.errorCallback();
	}

	private void OnOutOfPeriod()
	{
		// Stopping the indicator here matters when the buy request is pending. This handler is
		// also called directly from Buy's status check, when no indicator was started.
		UISceneManager.StopIndicator();
		string content = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_EVENT_ENDED_DES");
		string text = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_EVENT_ENDED_OK");
		UICommonDialog.Show(content, UICommonDialog.ButtonStyle.Positive, text, delegate(int t)
		{
			// Closing this dialog reports failure through errorCallback.
			this.ErrorFinish();
		}, true, null);
	}

	private void OnInPurchaseLimit()
	{
		UISceneManager.StopIndicator();
		string content = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_CANT_BUY_LIMIT_ITEM_DES");
		string text = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_CANT_BUY_LIMIT_ITEM_OK");
		UICommonDialog.Show(content, UICommonDialog.ButtonStyle.Positive, text, delegate(int t)
		{
			this.ErrorFinish();
		}, true, null);
	}

	/// <summary>
	/// This handler and the three after it, along with OnAlliancePointNotEnough, show dialogs with
	/// empty close handlers, so neither callback runs after them.
	/// </summary>
	private void OnNotInAlliance()
	{
		UISceneManager.StopIndicator();
		string content = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_NOT_ALLIANCE_DES");
		string text = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_NOT_ALLIANCE_OK");
		UICommonDialog.Show(content, UICommonDialog.ButtonStyle.Positive, text, delegate(int t)
		{
		}, true, null);
	}

	private void OnNotMasterOfAlliance()
	{
		UISceneManager.StopIndicator();
		string content = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_NOT_ALLIANCE_MASTER_DES");
		string text = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_NOT_ALLIANCE_MASTER_OK");
		UICommonDialog.Show(content, UICommonDialog.ButtonStyle.Positive, text, delegate(int t)
		{
		}, true, null);
	}

	private void OnDuplicatedEmblems()
	{
		UISceneManager.StopIndicator();
		string content = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_DUPLICATE_ALLIANCE_DES");
		string text = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_DUPLICATE_ALLIANCE_OK");
		UICommonDialog.Show(content, UICommonDialog.ButtonStyle.Positive, text, delegate(int t)
		{
		}, true, null);
	}

	private void OnEmblemNotExchangable()
	{
		UISceneManager.StopIndicator();
		string content = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_CANT_CHANGE_EMBLEM_DES");
		string text = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_DIALOG_CANT_CHANGE_EMBLEM_OK");
		UICommonDialog.Show(content, UICommonDialog.ButtonStyle.Positive, text, delegate(int t)
		{
		}, true, null);
	}

	private void OnAlliancePointNotEnough()
	{
		UISceneManager.StopIndicator();
		string content = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_SHORTAGE_ALLIANCE_POINT_DES");
		string text = Model.Instance.D.UIDicMapping.Get("SHOP_ERROR_SHORTAGE_ALLIANCE_POINT_OK");
		UICommonDialog.Show(content, UICommonDialog.ButtonStyle.Positive, text, delegate(int t)
		{
		}, true, null);
	}

	private void OnPurchaseError(PurchaseError error)
	{
		UISceneManager.StopIndicator();
		string content = null;
		string text = null;
		// num appears as the error code in every failure message, whatever kind of error occurred.
		int num = 1021;
		// Cancellation is checked first. After that the specific flags are tested in order, and
		// the generic failure text is the fallback.
		if (!error.IsCancelled)
		{
			if (error.IsBillingNotSupported)
			{
				content = DataModelImplements.G.uiDicMapping.Get("SHOP_PURCHASE_NOT_SUPPORTED");
				text = DataModelImplements.G.uiDicMapping.Get("SHOP_PURCHASE_NOT_SUPPORTED_OK");
			}
			else if (error.IsDeferredOnPlatformPurchase)
			{
				content = DataModelImplements.G.uiDicMapping.Get("SHOP_PURCHASE_WAITING_FOR_PERMISSION");
				text = DataModelImplements.G.uiDicMapping.Get("SHOP_PURCHASE_WAITING_FOR_PERMISSION_OK");
			}
			else if (error.IsMaintenaceAppServer)
			{
				content = DataModelImplements.G.uiDicMapping.Get("ERROR_DIALOG_PURCHASE_MAINTENANCE");
				text = DataModelImplements.G.uiDicMapping.Get("ERROR_DIALOG_PURCHASE_MAINTENANCE_OK");
			}
			else
			{
				content = DataModelImplements.G.uiDicMapping.Get("ERROR_DIALOG_PURCHASE_FAILURE");
				text = DataModelImplements.G.uiDicMapping.Get("ERROR_DIALOG_PURCHASE_FAILURE_RELOAD");
			}
		}
		else
		{
			content = DataModelImplements.G.uiDicMapping.Get("SHOP_PURCHASE_CANCEL");
			text = DataModelImplements.G.uiDicMapping.Get("SHOP_PURCHASE_CANCEL_OK");
		}
		// Builds the description, a newline, the localized error-code label and num, so every
		// message carries the code.
		string content2 = string.Format("{0}\n {1}: {2}", content, Model.Instance.D.UIDicMapping.Get("ERROR_DIALOG_ERROR_CODE"), num);
		// If either localized string is null, a dialog with the default positive button is shown
		// instead; both routes call errorCallback on close.
		if (null != content && null != text)
		{
			UICommonDialog.Show(content2, UICommonDialog.ButtonStyle.Positive, text, delegate(int type)
			{
				this.ErrorFinish();
			}, true, null);
		}
		else
		{
			UICommonDialog.Show(content2, UICommonDialog.ButtonType.Positive, delegate(UICommonDialog.ButtonType type)
			{
				this.ErrorFinish();
			}, true, null);
		}
	}

	public void Dispose()
	{
		// Repeated calls are ignored after the first.
		if (this.isAlreadyDispose)
		{
			return;
		}
		this.isAlreadyDispose = true;
		// Clearing product makes later ShowDetail, Confirm and Buy calls do nothing, and the
		// indicator is stopped in case a request was still pending.
		this.product = null;
		UISceneManager.StopIndicator();
	}
}
