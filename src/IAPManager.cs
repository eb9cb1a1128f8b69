/*
 * Lists the store's products for PlatformData.IAPs, whose order is that of eIAP, and buys, consumes
 * and restores them through the store's billing. A purchase or restore that the store confirms
 * raises OnPurchaseSuccess with the game's eIAP; a refused one is only logged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Billing;

public class IAPManager {
	public Action<eIAP> OnPurchaseSuccess;

	List<IAPProduct> products = new List<IAPProduct>();

	public IAPManager() {
		Dictionary<string, string> prices = Store.QueryProducts(PlatformData.IAPs);
		for (int i = 0; i < PlatformData.IAPs.Length; i++) {
			if (prices.ContainsKey(PlatformData.IAPs[i])) {
				products.Add(new IAPProduct((eIAP)i, PlatformData.IAPs[i], prices[PlatformData.IAPs[i]]));
			}
		}
	}

	public List<IAPProduct> GetIAPProducts() {
		return products;
	}

	/// <summary>
	/// Null when the store did not list the product.
	/// </summary>
	public IAPProduct GetIAPProduct(eIAP iap) {
		foreach (IAPProduct product in products) {
			if (product.iap == iap) return product;
		}
		return null;
	}

	public void PurchaseProduct(eIAP iap) {
		Store.Purchase(PlatformData.IAPs[(int)iap], OnPurchased, (productId, error) => {
			Debug.Log("Purchase failed: " + productId + " " + error);
		});
	}

	public void ConsumeProduct(eIAP iap) {
		Store.Consume(PlatformData.IAPs[(int)iap]);
	}

	public void RestorePurchase() {
		Store.Restore(OnPurchased, (error) => {
			Debug.Log("Restore failed: " + error);
		});
	}

	void OnPurchased(string productId) {
		int index = Array.IndexOf(PlatformData.IAPs, productId);
		if (index >= 0 && OnPurchaseSuccess != null) OnPurchaseSuccess((eIAP)index);
	}
}
