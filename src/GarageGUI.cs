/*
 * Runs the garage screen where the player browses bikes, buys or unlocks them, buys upgrades,
 * picks a paint color and starts a race. Init sorts the shared bike list, resolves the saved
 * selection to a list index and calls RefreshBike, which spawns the bike model and then RefreshGUI
 * to set which panels, prices and color buttons show. Update routes each tapped object to a
 * handler; most handlers change User data through a purchase call and then call RefreshGUI again
 * so the panels match the new state. The browse position lives in the static _selectedBikeIdx,
 * while User.SelectedBike holds the bike type that other screens read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GarageGUI : GUI_Base
{
	#region Shop and New Games
    /// <summary>
    /// Store id used by OnButtonNewGame; while it stays empty, that button only hides itself.
    /// </summary>
    private string newGameBundleId = string.Empty;
	#endregion

    #region BuyBike
    [Space(20f)]
    public GameObject goBuyBike;
    public GameObject goHasBike;
    public GameObject goLockedBike;
    public GameObject goPremiumBike;

    [Space(10f)]
    public Transform btn_back;
    public Transform btn_moregames;
    public Transform btn_play;
    public Transform btn_nextBike;
    public Transform btn_prevBike;
    public Transform btn_buyPremium;
	public Transform btn_buyPremiumBike;
	public Transform btn_newGame;
	public Transform btn_facebookLike;

    #region BuyBike
    [Space(10f)]
    public Transform btn_buyBike;
    public TextMesh txt_bikePrice;

    [Space(10f)]
    public Transform btn_earlyUnlockBike;
    public TextMesh txt_earlyUnlockPrice;
    public TextMesh txt_levelRequired;
    #endregion

    #region Bike Upgrades
    [Space(10f)]
    public BikeUpgradeGUI bikeUpgradeGUI;
    #endregion

    public GameObject goScoreBonus;
    public TextMesh txt_scoreBonus;

    #region Bike Color
    [Header("Bike Color")]
    public GameObject goBikeColors;
    public Transform btnBikeColorsToggle;
    public List<Transform> btnBikeColors;
    #endregion
    #endregion

    #region GFX

    public GameObject podium;
    /// <summary>
    /// Materials in the garage scene that take the selected bike's paint color through their
    /// "_Color" property, so the scene matches the bike.
    /// </summary>
    public Material[] garageMats;
    #endregion


    /// <summary>
    /// Static, so it outlives any single GarageGUI; RefreshBike destroys whatever it holds before
    /// spawning the next model, so only one garage bike exists at a time.
    /// </summary>
    private static Bike selectedBike;
    private BikeData bikeData;

    /// <summary>
    /// Set at the start of ShowBikeColors and HideBikeColors, so a repeat call in the same
    /// direction returns at once instead of replaying the slide.
    /// </summary>
    private bool isBikeColorsVisible;

    #region GUI Methods
    /// <summary>
    /// Index into BikeDatas.datas, not a bike type; -1 means "not yet resolved", and the
    /// SelectedBikeIdx getter then looks it up from User.SelectedBike.
    /// </summary>
    public static int _selectedBikeIdx = -1;
    private int SelectedBikeIdx
    {
        get
        {
            // The lookup runs only while the index is -1. If no entry's type matches
            // User.SelectedBike, the index stays -1 and the getter returns -1.
            if (_selectedBikeIdx < 0)
            {
                for (int i = 0; i < BikeDatas.datas.Count; i++)
                {
                    if ((int)BikeDatas.datas[i].BikeType == User.SelectedBike)
                    {
                        Debug.Log("SELECT - " + i + " " + User.SelectedBike);
                        _selectedBikeIdx = i;
                        break;
                    }
                }
            }
            return _selectedBikeIdx;
        }
        set
        {
            // Wraps by one list length, which covers the ++ and -- steps from the arrow buttons.
            // With 5 bikes, 5 becomes 0 and -1 becomes 4.
            _selectedBikeIdx = value;
            if(_selectedBikeIdx >= BikeDatas.datas.Count) {
                _selectedBikeIdx -= BikeDatas.datas.Count;
            }
            if(_selectedBikeIdx < 0) {
                _selectedBikeIdx += BikeDatas.datas.Count;
            }
        }
    }

    private bool FirstLaunch
    {
        get
        {
            // Defaults to 1, so this reads true until Init writes false at its end; the launch ad
            // is therefore skipped on the very first Init.
            return PlayerPrefs.GetInt("FirstLaunch", 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("FirstLaunch", value ? 1 : 0);
        }
    }

    /// <summary>
    /// Prepares the garage each time it opens: the order below matters, because the list must be
    /// sorted before the index is resolved, and the index must be resolved before RefreshBike reads
    /// it.
    /// </summary>
    public void Init()
    {
        Debug.Log("User.SelectedBike: " + User.SelectedBike);
        TopBarGUI.activeGUIID = GUI2D.eID.garage;
		
		PluginManager.social.Login(eSocialAdapter.GooglePlayServices);
		
        // On later launches a cached fullscreen ad is shown, with the second network tried only
        // when the first has none cached.
        if (!FirstLaunch)
        {
            if (PluginManager.ads.HasCachedFullscreenAd(eAdNetwork.Chartboost, "AppLaunch"))
            {
                PluginManager.ads.ShowFullscreenAd(eAdNetwork.Chartboost, "AppLaunch");
            }
            else if (PluginManager.ads.HasCachedFullscreenAd(eAdNetwork.Admob))
            {
                PluginManager.ads.ShowFullscreenAd(eAdNetwork.Admob);
            }
        }

        // The sort below changes the positions in the list, so the old index is cleared and
        // resolved again from User.SelectedBike.
        _selectedBikeIdx = -1;
        // Order: non-premium before premium, then lower UnlockLevel first, then unowned before
        // owned, then by BikeType. Example: a free bike at level 2 comes before a free bike at
        // level 5, and both come before any premium bike.
        BikeDatas.datas.Sort(delegate (BikeData x, BikeData y) {
            if(x.Premium != y.Premium) {
                return x.Premium.CompareTo(y.Premium);
            } else {
                if(x.UnlockLevel != y.UnlockLevel) {
                    return (x.UnlockLevel > y.UnlockLevel) ? 1 : -1;
                } else {
                    if(User.IsBikeOwned(x.BikeType) != User.IsBikeOwned(y.BikeType)) {
                        return User.IsBikeOwned(x.BikeType) ? 1 : -1;
                    } else {
                        return x.BikeType.CompareTo(y.BikeType);
                    }
                }
            }
        });

        // Writes back the type at the resolved index; this assumes User.SelectedBike matches a
        // bike in the list, because index -1 would be out of range here.
        User.SelectedBike = (int)BikeDatas.datas[SelectedBikeIdx].BikeType;
        Debug.Log("User.SelectedBike: " + User.SelectedBike);

        RefreshBike();
		FirstLaunch = false;

		// The camera post effect and the podium detail both follow the player's shadows setting.
		ZZPostEffect post = Camera.main.gameObject.GetComponent<ZZPostEffect>();
		if(post != null) {
			post.enabled = User.Shadows;
		}
		Podiums.Instance.SetHigh(User.Shadows);
		
		btn_back.gameObject.SetActive(true);
		btn_moregames.gameObject.SetActive(false);
		// The like button is hidden once the like reward has been claimed.
		btn_facebookLike.gameObject.SetActive(!User.IsFacebookLiked);
		btn_newGame.gameObject.SetActive(false);
    }

    /// <summary>
    /// On resume, grants 10000 cash once for each of two other apps found installed; the User flags
    /// make the grant happen only once per app.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if(!pause) {
            if(!User.IsITCRewarded && Game.IsAppInstalled("com.dorlevio.itc")) {
				User.EarnCash(10000);
                User.IsITCRewarded = true;
            }
            if(!User.IsSequenceRewarded && Game.IsAppInstalled("com.dorlevio.sequence")) {
				User.EarnCash(10000);
                User.IsSequenceRewarded = true;
            }

        }
    }
    public void RefreshNewGame() {
    }
    public IEnumerator Show() {
        gameObject.SetActive(false);
        // The object is disabled and parked far below the scene before the base show coroutine
        // runs.
        transform.position = Vector3.down * 10000.0f;
		
        // The device back key opens the same quit prompt as the back button.
        OnEscapePressed = OnButtonBackIE;

        yield return GUI2D.Instance.StartCoroutine(base.Show());
    }

    /// <summary>
    /// Replaces the displayed bike with the one at SelectedBikeIdx, tints the garage materials with
    /// that bike's stored color, and then refreshes the panels.
    /// </summary>
    private void RefreshBike()
    {
        if (selectedBike != null)
        {
            Destroy(selectedBike.gameObject);
        }

        // Loaded from Resources by the prefab name in the bike data.
        Bike prefab = Resources.Load<Bike>(BikeDatas.datas[SelectedBikeIdx].PrefabName);
        selectedBike = Instantiate(prefab);

        selectedBike.transform.position = Vector3.zero;
        selectedBike.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

        bikeData = BikeDatas.datas[SelectedBikeIdx];

		foreach(Material m in garageMats) {
			m.SetColor("_Color", BikeDatas.bikeColors[selectedBike.GetColor()]);
		}

        RefreshGUI();



		// Frees assets left unreferenced after the previous bike was destroyed.
		Resources.UnloadUnusedAssets();

    }

    /// <summary>
    /// Syncs every garage panel with the current bikeData and User state. It has to run after any
    /// purchase, because ownership and premium status decide which panels show.
    /// </summary>
    private void RefreshGUI()
    {
        bool bikeIsOwned = User.IsBikeOwned(bikeData.BikeType);
        bool bikeIsUnlocked = User.IsBikeUnlocked(bikeData.BikeType);
        bool bikeIsPremium = bikeData.Premium;

		// Premium bikes without the premium purchase show only the premium panel, because
		// goBuyBike and goLockedBike both require non-premium or purchased premium. Example: an
		// unowned premium bike without the purchase shows goPremiumBike and nothing else.
		goPremiumBike.SetActive(bikeIsPremium && !User.HasPremiumIAP);
		goHasBike.SetActive(bikeIsOwned);
        goBuyBike.SetActive(!bikeIsOwned && bikeIsUnlocked && (!bikeIsPremium || User.HasPremiumIAP));
        goLockedBike.SetActive(!bikeIsOwned && !bikeIsUnlocked && !bikeIsPremium);
        goBikeColors.SetActive(bikeIsOwned);
		btnBikeColorsToggle.gameObject.SetActive(bikeIsOwned);

        btn_buyPremium.gameObject.SetActive(!User.HasPremiumIAP);

		txt_bikePrice.SetText("$"+Util.FormatCash(bikeData.Price));
        // The early unlock costs twice the normal price: a 5000 bike shows "$" plus
        // FormatCash(10000).
        txt_earlyUnlockPrice.SetText("$"+Util.FormatCash(bikeData.Price * 2));
        // UnlockLevel is shown plus one, so level 0 reads as 1.
        txt_levelRequired.SetText((bikeData.UnlockLevel + 1) + "");

        // A multiplier of 1.25 shows "25%"; at 1 or below the bonus panel is hidden.
        goScoreBonus.SetActive(bikeData.ScoreMultiplier > 1f);
        txt_scoreBonus.SetText(Mathf.RoundToInt((bikeData.ScoreMultiplier - 1f) * 100f)+"%");

        bikeUpgradeGUI.RefreshGUI(bikeData);

        // Bike Color
        int bikeColorIdx = selectedBike.GetColor();
        // Runs to the larger of the color count and the button count: missing buttons are cloned
        // from the first one, and buttons beyond the color count are hidden.
        for (int i = 0, maxCount = Mathf.Max(BikeDatas.bikeColors.Count, btnBikeColors.Count); i < maxCount; i++)
        {
            if (i == btnBikeColors.Count)
            {
                Transform newButton = Instantiate(btnBikeColors[0]);
                newButton.parent = goBikeColors.transform;
                btnBikeColors.Add(newButton);
            }

            if (i < BikeDatas.bikeColors.Count)
            {
                btnBikeColors[i].gameObject.SetActive(true);
                btnBikeColors[i].FindChild("color").GetComponent<MeshRenderer>().material.color = BikeDatas.bikeColors[i];
            }
            else
            {
                btnBikeColors[i].gameObject.SetActive(false);
            }

            // Only the button whose index equals the bike's current color shows its active marker.
            btnBikeColors[i].FindChild("active").gameObject.SetActive(i == bikeColorIdx);
        }

        Vector3 pos = btnBikeColors[0].localPosition;
        float spacing = 110f * Game.GetScreenAspectScale();
        for (int i = 0; i < btnBikeColors.Count; i++)
        {
            // Centers the row on x = 0. With 3 buttons and spacing s this gives -s, 0 and s.
            // Hidden extra buttons still count toward the width.
            pos.x = -btnBikeColors.Count * spacing * 0.5f + spacing * 0.5f + i * spacing;
            pos.y = 300;
            btnBikeColors[i].localPosition = pos;
        }

		btn_facebookLike.gameObject.SetActive(!User.IsFacebookLiked);
    }

    #region Update
    /// <summary>
    /// Handles at most one tapped object per frame. Color buttons are checked first and return
    /// early, so the color row stays open; any other tap except the toggle also starts hiding the
    /// row.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (GUI2D.Instance.tappedObject != null)
        {
            for (int i = 0; i < btnBikeColors.Count; i++)
            {
                if (GUI2D.Instance.tappedObject == btnBikeColors[i])
                {
                    // Updates the bike and the garage tint directly instead of calling
                    // RefreshBike, so the model is not spawned again.
                    selectedBike.SetColor(i);
					foreach(Material m in garageMats) {
						m.SetColor("_Color", BikeDatas.bikeColors[i]);
					}

                    for (int j = 0; j < btnBikeColors.Count; j++)
                    {
                        btnBikeColors[j].FindChild("active").gameObject.SetActive(i == j);
                    }

                    return;
                }
            }

            if(GUI2D.Instance.tappedObject == btnBikeColorsToggle) {
                ToggleBikeColors();
                return;
            } else {
                // Does not return, so the tap still reaches the button checks below.
                StartCoroutine(HideBikeColors());
			}

            if (GUI2D.Instance.tappedObject == btn_play)
            {
                GUI2D.Instance.StartCoroutine(OnButtonPlayIE());
            }
            else if (GUI2D.Instance.tappedObject == btn_back)
            {
                GUI2D.Instance.StartCoroutine(OnButtonBackIE());
            }
            else if (GUI2D.Instance.tappedObject == btn_moregames)
            {
                GUI2D.Instance.StartCoroutine(OnMoreGamesIE());
            }
            else if (GUI2D.Instance.tappedObject == btn_buyPremium || GUI2D.Instance.tappedObject == btn_buyPremiumBike)
            {
                OnButtonBuyPremium();
            }
            else if (GUI2D.Instance.tappedObject == btn_buyBike)
            {
                GUI2D.Instance.StartCoroutine(OnButtonBuyIE());
            }
			else if (GUI2D.Instance.tappedObject == btn_newGame)
			{
				OnButtonNewGame();
			}
            else if (GUI2D.Instance.tappedObject == btn_earlyUnlockBike)
            {
                GUI2D.Instance.StartCoroutine(OnButtonUnlockIE());
            }
            else if (GUI2D.Instance.tappedObject == btn_nextBike)
            {
                OnButtonNextBike();
            }
            else if (GUI2D.Instance.tappedObject == btn_prevBike)
            {
                OnButtonPreviousBike();
            }
            else if (GUI2D.Instance.tappedObject == bikeUpgradeGUI.btn_upgradeBike_Speed)
            {
                GUI2D.Instance.StartCoroutine(OnButtonBuyUpgradeSpeedIE());
            }
            else if (GUI2D.Instance.tappedObject == bikeUpgradeGUI.btn_upgradeBike_Handling)
            {
                GUI2D.Instance.StartCoroutine(OnButtonBuyUpgradeHandlingIE());
            }
            else if (GUI2D.Instance.tappedObject == bikeUpgradeGUI.btn_upgradeBike_Fuel)
            {
                GUI2D.Instance.StartCoroutine(OnButtonBuyUpgradeFuelIE());

			} else if(GUI2D.Instance.tappedObject == btn_facebookLike) {
				GUI2D.Instance.StartCoroutine(OnButtonFacebookLikeIE());
			}
        }
    }
    #endregion

    #region GUI Buttons

	private IEnumerator OnButtonPlayIE()
	{
		// Taps on a bike the player does not own do nothing.
		if(User.IsBikeOwned((eBike)User.SelectedBike)) {
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
			GUI2D.Instance.HandleNavigationNext(this);        
		}
		yield break;
	}

    private IEnumerator OnButtonBackIE() {
		// Asks for confirmation before quitting the application; "no" passes null, so the prompt
		// simply closes.
		yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(Localization.Localize("POPUP_quit_title"), Localization.Localize("BUTTON_yes"), Localization.Localize("BUTTON_no"), () => { Application.Quit(); }, null));
    }

    private IEnumerator OnMoreGamesIE() {
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
		PluginManager.ads.ShowMoreGames();
		yield return null;
    }

	private void OnButtonBuyPremium()
	{
		SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
		// The garage is closed before the premium purchase screen opens.
		GUI2D.Instance.CloseGUI(this);
		GUI2D.Instance.OpenGUI(GUI2D.eID.buypremium, GUI2D.eID.none, GUI2D.eID.none);
	}

    private void OnButtonNextBike()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        // Goes through the wrapping setter, so stepping past the last bike returns to the first.
        ++SelectedBikeIdx;
		Debug.Log(SelectedBikeIdx);
        User.SelectedBike = (int)BikeDatas.datas[SelectedBikeIdx].BikeType;
        RefreshBike();
    }

    private void OnButtonPreviousBike()
    {
        SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_02);
        --SelectedBikeIdx;
        User.SelectedBike = (int)BikeDatas.datas[SelectedBikeIdx].BikeType;
        RefreshBike();
    }

    /// <summary>
    /// Buys the selected bike before its unlock level. The true argument marks an early unlock,
    /// matching the doubled price shown in RefreshGUI.
    /// </summary>
    private IEnumerator OnButtonUnlockIE()
    {
        GUI2D.Instance.PlayFX_YellowButtonShine(btn_earlyUnlockBike);

        if (User.PurchaseBike((eBike)User.SelectedBike, true))
        {
            Dictionary<string, string> analPars = new Dictionary<string, string>();
            analPars.Add("EarlyUnlock", "true");

            PluginManager.analytics.TrackEvent(eEvent.BuyBike, analPars);

            SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
            RefreshGUI();
			// On success the panels refresh first, then the share popup waits for the bike's
			// picture link.
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowMotorShareGUI(bikeData.PicLink));
        }
        else
        {
			// When the purchase fails, the player is offered the shop; "yes" closes the garage and
			// opens the shop with the garage id passed alongside it.
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(Localization.Localize("POPUP_not_enough_money"), Localization.Localize("BUTTON_yes"), Localization.Localize("BUTTON_no"), 
				() => { 
					GUI2D.Instance.CloseGUI(this);
					GUI2D.Instance.OpenGUI(GUI2D.eID.shop, GUI2D.eID.garage, GUI2D.eID.none);
				}, null));
        }
    }

	private void OnButtonNewGame() {
		Debug.Log("OnButtonNewGame");
		btn_newGame.gameObject.SetActive(false);
		// Opens the store page only when a bundle id is set.
		if(newGameBundleId != string.Empty) {
            string url = "https://play.google.com/store/apps/details?id=" + newGameBundleId;
			Application.OpenURL(url);
		}
	}

    private IEnumerator OnButtonBuyIE()
    {
        GUI2D.Instance.PlayFX_YellowButtonShine(btn_buyBike);
        // Same flow as the early unlock, but at the normal price, which is only offered once the
        // bike is unlocked.
        if (User.PurchaseBike((eBike)User.SelectedBike, false))
        {
            Dictionary<string, string> analPars = new Dictionary<string, string>();
            analPars.Add("EarlyUnlock", "false");

            PluginManager.analytics.TrackEvent(eEvent.BuyBike, analPars);

            SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
            RefreshGUI();
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowMotorShareGUI(bikeData.PicLink));
        }
        else
        {
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(Localization.Localize("POPUP_not_enough_money"), Localization.Localize("BUTTON_yes"), Localization.Localize("BUTTON_no"), 
				() => { 
					GUI2D.Instance.CloseGUI(this);
					GUI2D.Instance.OpenGUI(GUI2D.eID.shop, GUI2D.eID.garage, GUI2D.eID.none);
				}, null));
        }
    }

    /// <summary>
    /// Reports the selected bike's name and three upgrade levels, looked up by bike type rather
    /// than by list index.
    /// </summary>
    private void SendUpgradeAnalytics()
    {
        BikeData selectedBikeData = BikeDatas.GetBikeDataByID((eBike)User.SelectedBike);
        Dictionary<string, string> analPars = new Dictionary<string, string>();
        analPars.Add("Bike", selectedBikeData.Name);
        analPars.Add("Speed", User.GetBikeLevel(selectedBikeData .BikeType, eUpgrade.speed).ToString());
        analPars.Add("Handling", User.GetBikeLevel(selectedBikeData.BikeType, eUpgrade.handling).ToString());
        analPars.Add("Brake", User.GetBikeLevel(selectedBikeData.BikeType, eUpgrade.brake).ToString());
        analPars.Add("Screen", "Garage");

        PluginManager.analytics.TrackEvent(eEvent.UpgradeBike, analPars);
    }

    private IEnumerator OnButtonBuyUpgradeSpeedIE()
    {
        GUI2D.Instance.PlayFX_YellowButtonShine(bikeUpgradeGUI.btn_upgradeBike_Speed);
        // Asks for the level one above the current one; PurchaseUpgrade decides whether that is
        // allowed and affordable.
        bool success = User.PurchaseUpgrade((eBike)User.SelectedBike, User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.speed) + 1, eUpgrade.speed);
        if (success)
        {
            SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
            PluginManager.social.ReportAchievement(eAchievement.UpgradeBike, 100.0f);

            // The max achievement is reported only when speed, handling and brake all read 4 after
            // this purchase.
            if (User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.speed) == 4 && 
                User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.handling) == 4 &&
                User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.brake) == 4)
            {
                PluginManager.social.ReportAchievement(eAchievement.UpgradeBikeMax, 100.0f);
            }

            SendUpgradeAnalytics();
            RefreshGUI();
        }
        else
        {
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(Localization.Localize("POPUP_not_enough_money"), Localization.Localize("BUTTON_yes"), Localization.Localize("BUTTON_no"), 
				() => { 
					GUI2D.Instance.CloseGUI(this);
					GUI2D.Instance.OpenGUI(GUI2D.eID.shop, GUI2D.eID.garage, GUI2D.eID.none);
				}, null));
        }
    }

    private IEnumerator OnButtonBuyUpgradeHandlingIE()
    {
        GUI2D.Instance.PlayFX_YellowButtonShine(bikeUpgradeGUI.btn_upgradeBike_Handling);
        // Same flow as the speed upgrade, applied to handling.
        bool success = User.PurchaseUpgrade((eBike)User.SelectedBike, User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.handling) + 1, eUpgrade.handling);
        if (success)
        {
            SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
            PluginManager.social.ReportAchievement(eAchievement.UpgradeBike, 100.0f);
            if (User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.speed) == 4 &&
                User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.handling) == 4 &&
                User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.brake) == 4)
            {
                PluginManager.social.ReportAchievement(eAchievement.UpgradeBikeMax, 100.0f);
            }

            SendUpgradeAnalytics();
            RefreshGUI();
        }
        else
        {
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(Localization.Localize("POPUP_not_enough_money"), Localization.Localize("BUTTON_yes"), Localization.Localize("BUTTON_no"), 
				() => { 
					GUI2D.Instance.CloseGUI(this);
					GUI2D.Instance.OpenGUI(GUI2D.eID.shop, GUI2D.eID.garage, GUI2D.eID.none);
				}, null));
        }
    }

    private IEnumerator OnButtonBuyUpgradeFuelIE()
    {
        GUI2D.Instance.PlayFX_YellowButtonShine(bikeUpgradeGUI.btn_upgradeBike_Fuel);
        // Raises the brake level from its current value; the button is
        // bikeUpgradeGUI.btn_upgradeBike_Fuel.
        bool success = User.PurchaseUpgrade((eBike)User.SelectedBike, User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.brake) + 1, eUpgrade.brake);
        if (success)
        {
            SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
            PluginManager.social.ReportAchievement(eAchievement.UpgradeBike, 100.0f);
            if (User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.speed) == 4 &&
                User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.handling) == 4 &&
                User.GetBikeLevel((eBike)User.SelectedBike, eUpgrade.brake) == 4)
            {
                PluginManager.social.ReportAchievement(eAchievement.UpgradeBikeMax, 100.0f);
            }

            SendUpgradeAnalytics();
            RefreshGUI();
        }
        else
        {
			yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowYesNoGUI(Localization.Localize("POPUP_not_enough_money"), Localization.Localize("BUTTON_yes"), Localization.Localize("BUTTON_no"), 
				() => { 
					GUI2D.Instance.CloseGUI(this);
					GUI2D.Instance.OpenGUI(GUI2D.eID.shop, GUI2D.eID.garage, GUI2D.eID.none);
				}, null));
        }
    }
    #endregion
    #endregion

    #region OnDestroy
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    #endregion

	/// <summary>
	/// Flips the color row between shown and hidden, using isBikeColorsVisible to choose the
	/// direction.
	/// </summary>
	private void ToggleBikeColors() {
		if(isBikeColorsVisible) {
			StartCoroutine(HideBikeColors());
		} else {
			StartCoroutine(ShowBikeColors());
		}
	}
	
	/// <summary>
	/// Slides the color buttons in over about 0.375 s, since t grows by 4 per second until it
	/// reaches 1.5.
	/// </summary>
	private IEnumerator ShowBikeColors() {
		if(isBikeColorsVisible) yield break;
		isBikeColorsVisible = true;
		Vector3 p = goBikeColors.transform.localPosition;
        float t = 0;

        while (t < 1.5f)
        {
            t += Time.deltaTime * 4f;
            for (int i = 0; i < btnBikeColors.Count; i++)
            {
                Vector3 pos = btnBikeColors[i].localPosition;
                // Each button gets a head start of 0.05 per position from the end. With 5 buttons,
                // button 0 starts at 0.25 and button 4 at 0.05, so lower indices arrive first.
                pos.y = Util.Sinerp(400, 0, Mathf.Clamp01(t + 0.05f * (btnBikeColors.Count - i)));
                btnBikeColors[i].localPosition = pos;
            }

            yield return null;
        }
	}

	private IEnumerator HideBikeColors() {
		if(!isBikeColorsVisible) yield break;
		isBikeColorsVisible = false;
		Vector3 p = goBikeColors.transform.localPosition;
        float t = 0;

        while (t < 1.5f)
        {
            t += Time.deltaTime * 4f;
            for (int i = 0; i < btnBikeColors.Count; i++)
            {
                Vector3 pos = btnBikeColors[i].localPosition;
                // The reversed progress uses a delay of 0.05 times the index, so button 0 leaves
                // first and each later button follows slightly behind.
                pos.y = Util.Sinerp(400, 0, 1f - Mathf.Clamp01(t - 0.05f * i));
                btnBikeColors[i].localPosition = pos;
            }

            yield return null;
        }
	}

    #region FacebookLike
    /// <summary>
    /// Grants the like reward only when a network connection is reported; otherwise it shows a
    /// check-connection popup.
    /// </summary>
    private IEnumerator OnButtonFacebookLikeIE() {
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(PopupGUI.eType.ok, Localization.Localize("POPUP_checkinternet")));
        } else if(!User.IsFacebookLiked) {
			// The flag is set before paying out 3000 cash, so a second tap cannot pay twice; the
			// RefreshGUI call then hides the button.
			User.IsFacebookLiked = true;
            User.EarnCash(3000);
			SoundManager.Instance.Play2D(SoundManager.eSoundClip2D.GUI_Button_01);
            Game.Instance.OpenFacebookPage();
            RefreshGUI();
        }
    }
    #endregion
}
