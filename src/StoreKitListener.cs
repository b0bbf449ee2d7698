using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// In-app purchases through the store's billing service. Every request answers through the events.
/// </summary>
public static class StoreKitListener
{
	public delegate void PurchaseSucceedsDelegate();
	public delegate void PurchaseFailsDelegate(bool cancelled, string error);
	public delegate void PriceListSucceedsDelegate(Dictionary<string, string> prices);
	public delegate void PriceListFailsDelegate();
	public delegate void InventoryRestoreDelegate();

	public static event PurchaseSucceedsDelegate purchaseSucceedsEvent;
	public static event PurchaseFailsDelegate purchaseFailsEvent;
	public static event PriceListSucceedsDelegate priceListSucceedsEvent;
	public static event PriceListFailsDelegate priceListFailsEvent;
	public static event InventoryRestoreDelegate inventoryRestoreEvent;

	// screen the purchases are made from, for tracking
	public static string sCurrentTrackingScreen = string.Empty;

	// any successful payment removes the ads (AndroidManager sets "isShowAD")
	public static bool TurnOffAds {
		get { return PlayerPrefs.HasKey("isShowAD"); }
	}

	// no native store screen on this platform
	public static bool IsImplemented() {
		return false;
	}

	public static void GetPrices() {
		Billing.Store.RequestPrices(PricesReceived, PricesFailed);
	}

	public static void Purchase(string productId) {
		Billing.Store.Purchase(productId, PurchaseFinished);
	}

	public static void RestorePurchases(bool userInitiated) {
		Debug.Log("StoreKitListener.RestorePurchases" + (userInitiated ? " (player)" : ""));
		Billing.Store.Restore(RestoreFinished);
	}

	// after the saved game is wiped
	public static void Reset() {
		sCurrentTrackingScreen = string.Empty;
	}

	private static void PricesReceived(Dictionary<string, string> prices) {
		if(priceListSucceedsEvent != null) {
			priceListSucceedsEvent(prices);
		}
	}

	private static void PricesFailed() {
		if(priceListFailsEvent != null) {
			priceListFailsEvent();
		}
	}

	private static void PurchaseFinished(bool success, string error) {
		if(success) {
			if(purchaseSucceedsEvent != null) {
				purchaseSucceedsEvent();
			}
		}
		else {
			if(purchaseFailsEvent != null) {
				purchaseFailsEvent(false, error);
			}
		}
	}

	private static void RestoreFinished(string[] products) {
		// restored caves are marked purchased again ("Cave_" + name)
		for(int i = 0; i < products.Length; i++) {
			if(products[i].StartsWith("Cave_")) {
				WorldsInfo.Purchase(products[i].Substring(5));
			}
		}
		if(inventoryRestoreEvent != null) {
			inventoryRestoreEvent();
		}
	}
}
