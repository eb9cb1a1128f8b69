/*
 * A product of the store as it lists it: the game's purchase, the store's product id and the price
 * text in the player's currency.
 */
using UnityEngine;

public class IAPProduct {
	public eIAP iap;
	public string productId;
	public string formattedPrice;

	public IAPProduct(eIAP iap, string productId, string formattedPrice) {
		this.iap = iap;
		this.productId = productId;
		this.formattedPrice = formattedPrice;
	}
}
