/*
 * Paid shop screen with a horizontally scrolling strip of cash packs, three one-time upgrades and
 * a restore button. Pack slot 0 is a free rewarded video, and slots 1 to 4 map to the store
 * products IapPack0_C to IapPack3_C, so a pack index is one ahead of its product. Init sets slot
 * 0's cash from the video reward. RefreshGUI pulls prices from the IAP plugin into the shared
 * static lists and labels, and Update routes taps to handlers and drives the scroll every frame.
 * This class only requests purchases and grants no purchased items itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopGUI : GUI_Base
{
	/// <summary>
	/// Static, so the three-video cap on slot 0 is shared with ShopFreeGUI and is never reset by
	/// this class.
	/// </summary>
	public  static int numFreeCashVideos = 0;

    [Space(20)]
    public Transform btn_back;

	public Transform btn_buyNoAds;
	public Transform btn_buyDoubleCash;
	public Transform btn_buyNoEnergy;
	public Transform btn_restore;

	public Transform btn_facebook;
	public TextMesh txt_facebook_title1;
	public TextMesh txt_facebook_title2;

	// Free cash
	[Space(10)]
	public Transform[]	btn_buyPack;
	/// <summary>
	/// Parallel arrays indexed by pack slot. Their lengths must not exceed the five entries in
	/// iapPackValues and iapPackPrices, which RefreshGUI indexes with the same i.
	/// </summary>
	public TextMesh[]	txt_pack_value;
	public TextMesh[]	txt_pack_price;

    public TextMesh txt_noads_price;
    public TextMesh txt_doublcash_price;
    public TextMesh txt_noenergy_price;

	[Space(10)]
	public Transform cashPackScroller;

	// IAP
	[Space(10)]
	public GameObject goNoAdsNo;
	public GameObject goNoAdsYes;
	public GameObject goDoubleCashNo;
	public GameObject goDoubleCashYes;
	public GameObject goNoEnergyNo;
	public GameObject goNoEnergyYes;

    /// <summary>
    /// Cash shown per slot. Slot 0 is replaced in Init with the rewarded video amount and paid by
    /// OnVideoCompleted.
    /// </summary>
    public static List<int>    iapPackValues = new List<int>() { 2000, 30000, 80000, 300000, 1000000 };
	/// <summary>
	/// Slot 0 has no price text because it is the free video. The others read N/A until store
	/// products load.
	/// </summary>
	public static List<string> iapPackPrices = new List<string> { string.Empty, "N/A", "N/A", "N/A", "N/A" };

	private bool isDown;
	private Vector3 dragStart;
	private float scrollSpeed;

	public void Init()
	{
        // Runs before RefreshGUI so the first pack label shows the current video reward.
        iapPackValues[0] = User.GetRewardedVideoReward();

		txt_facebook_title1.SetText(Localization.Localize("OPTIONS_facebook_title1"));
        txt_facebook_title2.SetText(string.Format(Localization.Localize("OPTIONS_facebook_title2"), Util.FormatCash(3000)));

		RefreshGUI();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

    private IEnumerator OnVideoCompleted()
    {
        var analPars = new Dictionary<string, string>() {
        };
        PluginManager.analytics.TrackEvent(eEvent.VideoWatched_FreeCash, analPars);
        
        // Pays slot 0's value, which Init keeps equal to the video reward.
        User.EarnCash(iapPackValues[0]);
        yield break;
    }

	public void RefreshGUI()
	{
		// Each upgrade has an owned and a not-owned object, and exactly one of them is active.
		goNoAdsNo.SetActive(!User.HasNoAdsIAP);
		goNoAdsYes.SetActive(User.HasNoAdsIAP);

		goDoubleCashNo.SetActive(!User.HasDoubleCashIAP);
		goDoubleCashYes.SetActive(User.HasDoubleCashIAP);

		goNoEnergyNo.SetActive(!User.HasPremiumIAP);
		goNoEnergyYes.SetActive(User.HasPremiumIAP);

        //No iap update
        txt_noads_price.SetText("N/A");
        // Prices default to N/A first, so the labels are filled even when the store product list
        // is null.
        txt_doublcash_price.SetText("N/A");
        txt_noenergy_price.SetText("N/A");

        //IAP update
        if( PluginManager.iap.GetIAPProducts() != null )
		{
			// A non-null product list is treated as loaded. Each product is then fetched by its
			// enum and its formatted price copied.
			iapPackPrices[1] = PluginManager.iap.GetIAPProduct( eIAP.IapPack0_C ).formattedPrice;
			iapPackPrices[2] = PluginManager.iap.GetIAPProduct( eIAP.IapPack1_C ).formattedPrice;
			iapPackPrices[3] = PluginManager.iap.GetIAPProduct( eIAP.IapPack2_C ).formattedPrice;
			iapPackPrices[4] = PluginManager.iap.GetIAPProduct( eIAP.IapPack3_C ).formattedPrice;

            txt_noads_price.SetText(PluginManager.iap.GetIAPProduct(eIAP.NoAds_NC).formattedPrice);
            txt_doublcash_price.SetText(PluginManager.iap.GetIAPProduct(eIAP.DoubleCash_NC).formattedPrice);
            txt_noenergy_price.SetText(PluginManager.iap.GetIAPProduct(eIAP.Premium_NC).formattedPrice);
        }

		// Values and prices are written from the static lists on every refresh. A price loaded by
		// an earlier refresh stays in iapPackPrices even if a later product list is null.
		for( int i = 0; i < txt_pack_value.Length; i++ )
			txt_pack_value[i].SetText("+$"+Util.FormatCash( iapPackValues[i] ));

		for( int i = 0; i < txt_pack_price.Length; i++ )
			txt_pack_price[i].SetText( iapPackPrices[i] );

		btn_facebook.gameObject.SetActive( !User.IsFacebookLiked );
	}

    public IEnumerator Show()
    {
        var analPars = new Dictionary<string, string>() {
            {"Cash", (User.Cash/1000*1000).ToString()},
        };
        // Same 1000-step cash bucketing as the free shop, under a different event.
        PluginManager.analytics.TrackEvent(eEvent.Opened_Shop, analPars);

        gameObject.SetActive(false);
        transform.position = Vector3.down * 10000;

        OnEscapePressed = OnButtonBackIE;

        yield return GUI2D.Instance.StartCoroutine(base.Show());
    }

    protected override void Update()
    {
        base.Update();

        //Click
        if(GUI2D.Instance.tappedObject != null)
        {
			// Named buttons take priority, and the pack loop runs only when none of them matched.
			if( GUI2D.Instance.tappedObject == btn_back )
				GUI2D.Instance.StartCoroutine(OnButtonBackIE());
        	else if( GUI2D.Instance.tappedObject == btn_buyNoAds )
				GUI2D.Instance.StartCoroutine(OnButtonBuyNoAdsIE());
        	else if( GUI2D.Instance.tappedObject == btn_buyDoubleCash )
				GUI2D.Instance.StartCoroutine(OnButtonBuyDoubleCashIE());
        	else if( GUI2D.Instance.tappedObject == btn_buyNoEnergy )
				GUI2D.Instance.StartCoroutine(OnButtonBuyNoEnergyIE());
        	else if( GUI2D.Instance.tappedObject == btn_restore )
				GUI2D.Instance.StartCoroutine(OnButtonRestoreIE());
			else if( GUI2D.Instance.tappedObject == btn_facebook )
				GUI2D.Instance.StartCoroutine(OnButtonFacebookIE());
            else for(int i = 0; i < btn_buyPack.Length; i++)
            {
                if( GUI2D.Instance.tappedObject == btn_buyPack[i] )
                    GUI2D.Instance.StartCoroutine(OnButtonBuyPackIE(i));
            }
        }

		// Runs every frame after tap handling, even when nothing was tapped.
		UpdateScroll();
    }

	private bool IsValidScrollInputPosition()
	{
		float y = Input.mousePosition.y;
		// Presses count only between 150 pixels above the bottom and 100 pixels below the top.
		return y < Screen.height - 100 && y > 150f;
	}

	private void UpdateScroll()
	{
		if(Input.GetMouseButtonDown(0) && IsValidScrollInputPosition())
		{
			if(Input.mousePosition.x < Screen.width)
			{
				this.isDown = true;
				this.dragStart = Input.mousePosition;
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			// Releasing anywhere ends the drag; the speed then only decays.
			this.isDown = false;
		}

		if(this.isDown)
		{
			float dif = (Input.mousePosition - this.dragStart).x;
			dif /= Screen.width;
			this.dragStart = Input.mousePosition;
			scrollSpeed += dif * 300000.0f * Time.deltaTime;
		}
		scrollSpeed -= scrollSpeed * Time.deltaTime * 5f;

        float padding = Game.GetScreenWidth() * 0.5f;
        Vector3 pos = cashPackScroller.transform.position;

        pos.x += scrollSpeed * Time.deltaTime;
        
        float scrollerWidth = 1300f;

        // Clamp window example: GetScreenWidth() 1000 gives padding 500, right = max(-650, -500) =
        // -500, and left = min(-500-1300+1000, -500) = -800, so the strip can slide 300 units.
        float right = Mathf.Max(-scrollerWidth/2, -padding);
        float left = Mathf.Min(right-scrollerWidth + padding * 2, right);

        pos.x = Mathf.Clamp(pos.x, left, right);

		cashPackScroller.transform.position = pos;
	}

    //-----------------------// ON BUTTONS //-----------------------//

    private IEnumerator OnButtonBackIE()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02, 1);

        GUI2D.Instance.HandleNavigationBack(this);

        yield break;
    }

    //Pack buy
    private IEnumerator OnButtonBuyPackIE(int packIdx)
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        }
        else
        {
            // Slot 0 plays a rewarded video under the shared three-video cap. Slots 1 to 4 request
            // the store product one index lower.
            switch(packIdx)
            {
                case 0:
                    if(Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
                    }
                    else
                    {
                        // The counter only increments when an ad is available. Values 0, 1 and 2
                        // pass, and the fourth try shows the no-video popup.
                        if(PluginManager.ads.IsVideoAdAvailable() && numFreeCashVideos ++ < 3)
                        {
                            // Set before the ad plays so its completion pays slot 0 through
                            // OnVideoCompleted.
                            Game.LastVideoAction = OnVideoCompleted;
                            PluginManager.ads.ShowVideoAd();
                        }
                        else
                            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_novideoad")));
                    }
                    break;
                case 1:
                    PluginManager.iap.PurchaseProduct(eIAP.IapPack0_C);
                    break;
                case 2:
                    PluginManager.iap.PurchaseProduct(eIAP.IapPack1_C);
                    break;
                case 3:
                    PluginManager.iap.PurchaseProduct(eIAP.IapPack2_C);
                    break;
                case 4:
                    PluginManager.iap.PurchaseProduct(eIAP.IapPack3_C);
                    break;
            }
        }
    }

    //No ads Buy
    private IEnumerator OnButtonBuyNoAdsIE()
    {
        // An owned upgrade ignores the tap, with no sound or popup. The two handlers below follow
        // the same order: owned check, sound, connectivity check, purchase request.
        if(User.HasNoAdsIAP)
            yield break;

        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        }
        else
        {
            PluginManager.iap.PurchaseProduct(eIAP.NoAds_NC);
        }
    }

    //Double cash buy
    private IEnumerator OnButtonBuyDoubleCashIE()
    {
        if(User.HasDoubleCashIAP)
            yield break;
        
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        }
        else
        {
            PluginManager.iap.PurchaseProduct(eIAP.DoubleCash_NC);
        }
    }

    //No Energy buy
    private IEnumerator OnButtonBuyNoEnergyIE()
    {
        if(User.HasPremiumIAP)
            yield break;
        
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        }
        else
        {
            PluginManager.iap.PurchaseProduct(eIAP.Premium_NC);
        }
    }

    //Restore 
    private IEnumerator OnButtonRestoreIE()
    {
        // Restore has no owned check and runs on every tap while online.
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);

        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        }
        else
        {
            PluginManager.iap.RestorePurchase();
        }
    }

	//Facebook
	private IEnumerator OnButtonFacebookIE()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
		}
		else
		{
            if(!User.IsFacebookLiked)
            {
                // The flag is set before paying 3000, and RefreshGUI then hides the button, so the
                // reward is paid once.
                User.IsFacebookLiked = true;
                User.EarnCash(3000);

                SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01, 1);
                Game.Instance.OpenFacebookPage();
                RefreshGUI();
            }
		}
	}
}
