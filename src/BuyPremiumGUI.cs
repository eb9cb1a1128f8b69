/*
 * Runs the premium membership purchase screen. Init shows the store's formatted price, or
 * navigates back if the product is unavailable, and Show logs an analytics event before opening
 * the screen. Each frame, the tapped object triggers close or buy. A purchase request goes to the
 * plugin only when the device reports network access; otherwise a localized popup asks the player
 * to check the connection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyPremiumGUI : GUI_Base {
	
	[Space(20)]
	public Transform btn_close;
	public Transform btn_buy;
	public TextMesh txt_price;
	
	//********************************************************

	public void Init(){
		
		IAPProduct p = null;
		if(PluginManager.iap != null) {
			p = PluginManager.iap.GetIAPProduct(eIAP.Premium_NC);
		}

		// p is null both when the purchase plugin is missing and when it has no such product.
		// Either way the screen navigates back instead of showing an empty price.
		if(p != null) {
			txt_price.SetText(PluginManager.iap.GetIAPProduct(eIAP.Premium_NC).formattedPrice);
		} else {
			GUI2D.Instance.HandleNavigationBack(this);
		}
		
	}
	
	protected override void Update () {
		
		base.Update ();
		
		if(GUI2D.Instance.tappedObject!=null){
			// The handlers run on GUI2D.Instance, whose coroutines keep running when this screen's
			// GameObject is deactivated.
			if(GUI2D.Instance.tappedObject == btn_close) GUI2D.Instance.StartCoroutine(OnButtonCloseIE());
			if(GUI2D.Instance.tappedObject == btn_buy) GUI2D.Instance.StartCoroutine(OnButtonBuyIE());
		}
		
	}
	
	public IEnumerator Show(){
		
		var analPars = new Dictionary<string, string>();
		PluginManager.analytics.TrackEvent(eEvent.Opened_PremiumMembership, analPars);

		gameObject.SetActive(false);
		Vector3 pos = transform.position;
		pos.y = 10000;
		transform.position = pos;

		OnEscapePressed = OnButtonCloseIE;
		yield return GUI2D.Instance.StartCoroutine (base.Show ());
	}

	//********************************************************

	IEnumerator OnButtonCloseIE(){
		
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);
		GUI2D.Instance.HandleNavigationBack(this);
		
		yield break;
	}
	
	IEnumerator OnButtonBuyIE(){
		
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);
		// NetworkReachability.NotReachable = 0,
		// NetworkReachability.ReachableViaCarrierDataNetwork = 1,
		// NetworkReachability.ReachableViaLocalAreaNetwork = 2 		
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
		} else {
			PluginManager.iap.PurchaseProduct(eIAP.Premium_NC);
		}
		
		yield break;		
	}

}
