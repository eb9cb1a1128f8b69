/*
 * Runs the results screen shown after a ride. Init copies the run's score, distance and cash from
 * GameLogic's result data, fills the texts and new-best badges, submits leaderboards and
 * achievements, then picks at most one follow-up: a rating, remove-ads or double-cash prompt, a
 * new-bike popup, or a fullscreen ad. Each frame, Update compares GUI2D's tapped object with this
 * screen's buttons and starts the matching coroutine on GUI2D. Watching a video sets
 * Game.LastVideoAction to OnVideoCompleted, which doubles the cash and sets the static
 * isCashDoubled flag that Init reads to show the doubled amount and hide the video button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultsGUI : GUI_Base
{

	/// <summary>
	/// Static, so its value outlives this screen instance; in this class only OnVideoCompleted sets
	/// it, to true.
	/// </summary>
	public static bool isCashDoubled = false;

	[Space( 20 )]
	public Transform btn_back;
	public Transform btn_play;
	public Transform btn_facebook;
	public Transform btn_doubleCashIAP;
	public Transform btn_doubleCash;

	[Space( 10 )]
	public TextMesh txt_score;
	public TextMesh txt_distance;
	public TextMesh txt_cash;
	public TextMesh txt_doublcash;
	public TextMesh txt_score_best;
	public TextMesh txt_distance_best;
	public TextMesh txt_doublcash_price;

	[Space( 10 )]
	public GameObject go_best_distance;
	public GameObject go_best_score;

	[Space( 10 )]
	public BikeUpgradeGUI bikeUpgradeGUI;

	[Space( 10 )]
	public GameObject bikeUpgradeTutorial;
	public Transform btnBikeUpgradeTutorial;
	public Transform[] upgradeTutorialIcons;

	/// <summary>
	/// Per-run copies of the result data taken in Init; OnVideoCompleted doubles cash in place.
	/// </summary>
	int score = 0;
	int distance = 0;
	int cash = 0;

	/// <summary>
	/// Set when the upgrade tutorial is dismissed, so OnButtonRestartIE shows that tutorial at most
	/// once per screen instance.
	/// </summary>
	bool hadUpgradeTutorial;

	void Awake()
	{
		// Marks results as the active screen for the top bar as soon as the object wakes.
		TopBarGUI.activeGUIID = GUI2D.eID.results;
	}

	public void Init()
	{
		bikeUpgradeTutorial.SetActive( false );

		score = GameLogic.Instance.resultData.score;
		distance = GameLogic.Instance.resultData.distance;
		cash = GameLogic.Instance.resultData.cash;

		// A best is flagged when the run's value equals the stored best, so the stored best must
		// already include this run; for example, best 1200 and distance 1200 lights the badge.
		bool isNewBestDistance = ( distance == User.BestDistance );
		bool isNewBestScore = ( score == User.BestScore );

		go_best_distance.SetActive( isNewBestDistance );
		go_best_score.SetActive( isNewBestScore );

		// fill texts
		txt_distance.SetText( (distance / 1000f).ToString( "F1" ) + " km" );
		txt_score.SetText( Util.FormatCash( score ) );
		// Only the displayed amount is doubled here; the cash field keeps the run's raw value.
		if ( isCashDoubled ) {
			txt_cash.SetText( "$" + Util.FormatCash( cash * 2 ) );
		} else {
			txt_cash.SetText( "$" + Util.FormatCash( cash ) );
		}

		txt_distance_best.SetText( (User.BestDistance / 1000f).ToString( "F1" ) + " km" );
		txt_score_best.SetText( Util.FormatCash( User.BestScore ) );

		// Both branches give the same result: the video button is hidden once cash was doubled and
		// shown otherwise.
		if ( isCashDoubled ) {
			btn_doubleCash.gameObject.SetActive( false );
		} else {
			btn_doubleCash.gameObject.SetActive( !isCashDoubled );
		}

		// The store price is read only when the product list has loaded; otherwise the label shows
		// "N/A".
		if ( PluginManager.iap.GetIAPProducts() != null ) {
			txt_doublcash_price.SetText( PluginManager.iap.GetIAPProduct( eIAP.DoubleCash_NC ).formattedPrice );
		} else {
			txt_doublcash_price.SetText( "N/A" );
		}

		RefreshGUI();

		// OneWay and Reverse modes post to their own boards; any other mode posts to the police
		// boards.
		if ( User.GameMode == eGameMode.OneWay ) {
			PluginManager.social.SubmitScore( eLeaderboard.OneWayScore, score );
			PluginManager.social.SubmitScore( eLeaderboard.OneWayDistance, distance );
		} else if ( User.GameMode == eGameMode.Reverse ) {
			PluginManager.social.SubmitScore( eLeaderboard.TwoWayScore, score );
			PluginManager.social.SubmitScore( eLeaderboard.TwoWayDistance, distance );
		} else {
			PluginManager.social.SubmitScore( eLeaderboard.PoliceScore, score );
			PluginManager.social.SubmitScore( eLeaderboard.PoliceDistance, distance );
		}

		// The thresholds are checked independently, so a score of 30000 reports the first two
		// achievements, and they are reported again on every qualifying run.
		if ( score >= 5000 ) { PluginManager.social.ReportAchievement( eAchievement.Reach1000Score, 100f ); }
		if ( score >= 25000 ) { PluginManager.social.ReportAchievement( eAchievement.Reach3000Score, 100f ); }
		if ( score >= 100000 ) { PluginManager.social.ReportAchievement( eAchievement.Reach9000Score, 100f ); }

		Debug.Log( "results0" );
		// popups
		if ( !User.IsRated && User.PlayCount % 10 == 7 ) {
			Debug.Log( "results1" );
			StartCoroutine( GUI2D.Instance.ShowYesNoGUI( Localization.Localize( "POPUP_rate" ), Localization.Localize( "BUTTON_yes" ), Localization.Localize( "BUTTON_no" ),
				delegate {
					User.IsRated = true;
					PluginManager.core.ReviewNow();
				} ) );
		} else if ( User.PlayCount == 11 && !User.HasNoAdsIAP ) {
			Debug.Log( "results2" );
			StartCoroutine( GUI2D.Instance.ShowYesNoGUI( Localization.Localize( "POPUP_remove_ads" ), Localization.Localize( "BUTTON_yes" ), Localization.Localize( "BUTTON_no" ),
				delegate {
					// The purchase is attempted only with a network connection; otherwise a
					// check-internet popup is shown.
					if ( Application.internetReachability == NetworkReachability.NotReachable ) {
						StartCoroutine( GUI2D.Instance.ShowPopupGUI( PopupGUI.eType.ok, Localization.Localize( "POPUP_checkinternet" ) ) );
						return;
					}

					PluginManager.iap.PurchaseProduct( eIAP.NoAds_NC );
				} ) );
		} else if ( User.PlayCount == 15 && !User.HasDoubleCashIAP ) {
			Debug.Log( "results3" );
			StartCoroutine( GUI2D.Instance.ShowYesNoGUI( Localization.Localize( "POPUP_double_cash" ), Localization.Localize( "BUTTON_yes" ), Localization.Localize( "BUTTON_no" ),
				delegate {
					if ( Application.internetReachability == NetworkReachability.NotReachable ) {
						StartCoroutine( GUI2D.Instance.ShowPopupGUI( PopupGUI.eType.ok, Localization.Localize( "POPUP_checkinternet" ) ) );
						return;
					}

					PluginManager.iap.PurchaseProduct( eIAP.DoubleCash_NC );
				} ) );
		} else if ( ShowNewBikeGUI() ) {
			Debug.Log( "results4" );
		} else {
			Debug.Log( "results5" );
			// The counter is post-incremented, so its old value is tested: counts 1, 4, 7 and so
			// on skip the ad, and no ad is shown before the fourth play. adcount is static and
			// alternates: even turns prefer a cached Chartboost ad, odd turns use the default
			// network.
			if ( ( GameLogic.PossibleAdCount++ % 3 != 1 ) && User.PlayCount > 3 ) {
				adcount++;
				if ( adcount % 2 == 0 ) {
					if ( PluginManager.ads.HasCachedFullscreenAd( eAdNetwork.Chartboost ) ) {
						PluginManager.ads.ShowFullscreenAd( eAdNetwork.Chartboost );
					} else {
						PluginManager.ads.ShowFullscreenAd();
					}
				} else {
					PluginManager.ads.ShowFullscreenAd();
				}
			}
		}
	}

	public static int adcount;

	/// <summary>
	/// Walks BikeDatas.datas in order and keeps the last bike whose unlock level is reached and
	/// which is not premium or is covered by the premium IAP; if none match, it falls back to
	/// Scooter at price 0. Two PlayerPrefs flags per bike make each popup one-time: the can-buy
	/// popup when the bike is affordable and not owned, and the unlocked popup when it is not
	/// owned. Each flag is written before its popup starts. If the can-buy popup shows first, a
	/// later run can still show the unlocked popup for the same unowned bike.
	/// </summary>
	bool ShowNewBikeGUI()
	{
		Debug.Log( "Show New Bike GUI" );

		eBike newBike = eBike.Scooter;
		int price = 0;
		foreach ( BikeData bd in BikeDatas.datas ) {
			if ( bd.UnlockLevel <= User.MissionLevel ) {
				if ( !bd.Premium || User.HasPremiumIAP ) {
					newBike = bd.BikeType;
					price = bd.Price;
					Debug.Log( "New Bike:" + newBike.ToString() );
				}
			}
		}

		if ( PlayerPrefs.GetInt( "CanBuyBike" + newBike.ToString(), 0 ) == 0 && !User.IsBikeOwned( newBike ) &&
			price <= User.Cash ) {
			PlayerPrefs.SetInt( "CanBuyBike" + newBike.ToString(), 1 );
			StartCoroutine( GUI2D.Instance.ShowNewBikeGUI( newBike, Localization.Localize( "MISSIONLEVEL_new_bike_buy" ) ) );
			return true;
		}

		if ( PlayerPrefs.GetInt( "UnlockedBike" + newBike.ToString(), 0 ) == 0 && !User.IsBikeOwned( newBike ) ) {
			PlayerPrefs.SetInt( "UnlockedBike" + newBike.ToString(), 1 );
			StartCoroutine( GUI2D.Instance.ShowNewBikeGUI( newBike, Localization.Localize( "MISSIONLEVEL_new_bike" ) ) );
			return true;
		}

		return false;
	}

	bool ShowMultiplayerGUI()
	{
		// Shows the multiplayer-unlock popup only at the exact unlock level and only once,
		// recorded under "UnlockedMulti".
		if ( User.MissionLevel == User.GM_MULTIPLAYER_UNLOCK_LEVEL && PlayerPrefs.GetInt( "UnlockedMulti", 0 ) == 0 ) {
			PlayerPrefs.SetInt( "UnlockedMulti", 1 );
			StartCoroutine( GUI2D.Instance.ShowMultiplayerUnlockedGUI() );
			return true;
		} else {
			return false;
		}
	}

	public void RefreshGUI()
	{
		// Both buttons are hidden on every refresh, so Update's branches for them can only fire if
		// something else shows them.
		btn_doubleCashIAP.gameObject.SetActive( false );
		btn_facebook.gameObject.SetActive( false );

		// Re-reads the selected bike so the upgrade panel reflects levels just bought.
		BikeData bd = BikeDatas.GetBikeDataByID( (eBike)User.SelectedBike );
		bikeUpgradeGUI.RefreshGUI( bd );
	}

	/// <summary>
	/// Waits three seconds and then plays the badge animation; the badge object needs an Animation
	/// component.
	/// </summary>
	IEnumerator PlayBestDistanceDelayed()
	{
		yield return new WaitForSeconds( 3 );
		go_best_distance.GetComponent<Animation>().Play();
	}

	IEnumerator PlayBestScoreDelayed()
	{
		yield return new WaitForSeconds( 3 );
		go_best_score.GetComponent<Animation>().Play();
	}

	public IEnumerator Show()
	{
		// The screen is hidden and moved far off-screen before the base Show runs.
		gameObject.SetActive( false );
		transform.position = Vector3.down * 10000f;

		// Back or escape leads to the garage, the same as the back button.
		OnEscapePressed = OnButtonGarageIE;

		yield return GUI2D.Instance.StartCoroutine( base.Show() );
	}

	protected override void Update()
	{
		base.Update();

		// check clicked objects
		if ( GUI2D.Instance.tappedObject != null ) {
			if ( GUI2D.Instance.tappedObject == btn_play ) {
				GUI2D.Instance.StartCoroutine( OnButtonRestartIE() );
			} else if ( GUI2D.Instance.tappedObject == btn_back ) {
				GUI2D.Instance.StartCoroutine( OnButtonGarageIE() );
			} else if ( GUI2D.Instance.tappedObject == btn_doubleCashIAP ) {
				GUI2D.Instance.StartCoroutine( OnButtonDoubleCashIAPIE() );
			} else if ( GUI2D.Instance.tappedObject == btn_doubleCash ) {
				GUI2D.Instance.StartCoroutine( OnButtonDoubleCashIE() );
			} else if ( GUI2D.Instance.tappedObject == btn_facebook ) {
				GUI2D.Instance.StartCoroutine( OnButtonFacebookIE() );
			} else if ( GUI2D.Instance.tappedObject == bikeUpgradeGUI.btn_upgradeBike_Speed ) {
				GUI2D.Instance.StartCoroutine( OnButtonBuyUpgradeSpeedIE() );
			} else if ( GUI2D.Instance.tappedObject == bikeUpgradeGUI.btn_upgradeBike_Handling ) {
				GUI2D.Instance.StartCoroutine( OnButtonBuyUpgradeHandlingIE() );
			} else if ( GUI2D.Instance.tappedObject == bikeUpgradeGUI.btn_upgradeBike_Fuel ) {
				GUI2D.Instance.StartCoroutine( OnButtonBuyUpgradeFuelIE() );
			} else if ( GUI2D.Instance.tappedObject == btnBikeUpgradeTutorial ) {
				GUI2D.Instance.PlayFX_YellowButtonShine( btnBikeUpgradeTutorial );
				SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_01 );

				bikeUpgradeTutorial.SetActive( false );
				hadUpgradeTutorial = true;
			}
		}

		if ( bikeUpgradeTutorial.activeSelf ) {
			foreach ( Transform tr in upgradeTutorialIcons ) {
				Vector3 pos = tr.position;
				// Icons bob between y = -170 and -130, since sin ranges over -1 to 1 times 20
				// around -150; the period is 2π/3, about 2.1 seconds.
				pos.y = -150f + Mathf.Sin( Time.time * 3f ) * 20f;
				tr.position = pos;
			}
		}
	}


	IEnumerator OnButtonRestartIE()
	{
		SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_01 );

		// On the first play, the first tap on play opens the upgrade tutorial instead of
		// restarting; after it is dismissed, the next tap restarts.
		if ( User.PlayCount == 1 && !hadUpgradeTutorial ) {
			bikeUpgradeTutorial.SetActive( true );
		} else {
			GUI2D.Instance.HideTopBarGUI();
			GUI2D.Instance.HandleNavigationNext( this );
		}

		yield break;
	}

	IEnumerator OnButtonGarageIE()
	{
		SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_02 );
		
		// All GUIs finish closing before the garage scene is loaded by its build index.
		yield return GUI2D.Instance.StartCoroutine( GUI2D.Instance.CloseAll( true ) );
		Application.LoadLevel((int)eScene.Garage);
	}

	IEnumerator OnButtonDoubleCashIAPIE()
	{
		SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_01 );

		// Without a connection, the popup is awaited and no purchase is made.
		if ( Application.internetReachability == NetworkReachability.NotReachable ) {
			yield return GUI2D.Instance.StartCoroutine( GUI2D.Instance.ShowPopupGUI( PopupGUI.eType.ok, Localization.Localize( "POPUP_checkinternet" ) ) );
			yield break;
		}

		PluginManager.iap.PurchaseProduct( eIAP.DoubleCash_NC );
	}

	IEnumerator OnButtonDoubleCashIE()
	{
		// The reward is not granted here; it arrives later through Game.LastVideoAction when the
		// ad completes.
		if ( PluginManager.ads.IsVideoAdAvailable() ) {
			SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_01 );

			Game.LastVideoAction = OnVideoCompleted;
			PluginManager.ads.ShowVideoAd();
		} else {
			yield return GUI2D.Instance.StartCoroutine( GUI2D.Instance.ShowPopupGUI( PopupGUI.eType.ok, Localization.Localize( "POPUP_novideoad" ) ) );
		}

		// The button is hidden whether or not a video was available.
		btn_doubleCash.gameObject.SetActive( false );
	}

	IEnumerator OnButtonFacebookIE()
	{
		if ( Application.internetReachability == NetworkReachability.NotReachable ) {
			yield return GUI2D.Instance.StartCoroutine( GUI2D.Instance.ShowPopupGUI( PopupGUI.eType.ok, Localization.Localize( "POPUP_checkinternet" ) ) );
			yield break;
		}

		// The flag is set before the 3000 cash is paid, so the reward is granted once per user.
		if ( !User.IsFacebookLiked ) {
			User.IsFacebookLiked = true;
			User.EarnCash( 3000 );

			SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_01 );
			Game.Instance.OpenFacebookPage();
		}

		btn_facebook.gameObject.SetActive( false );
	}

	/// <summary>
	/// Sends the selected bike's name and its speed, handling and brake levels, tagged with the
	/// results screen.
	/// </summary>
	void SendUpgradeAnalytics()
	{
		BikeData bd = BikeDatas.GetBikeDataByID( (eBike)User.SelectedBike );

		Dictionary<string, string> analPars = new Dictionary<string, string>();
		analPars.Add( "Bike", bd.Name );
		analPars.Add( "Speed", User.GetBikeLevel( bd.BikeType, eUpgrade.speed ).ToString() );
		analPars.Add( "Handling", User.GetBikeLevel( bd.BikeType, eUpgrade.handling ).ToString() );
		analPars.Add( "Brake", User.GetBikeLevel( bd.BikeType, eUpgrade.brake ).ToString() );
		analPars.Add( "Screen", "Results" );
		PluginManager.analytics.TrackEvent( eEvent.UpgradeBike, analPars );
	}

	IEnumerator OnButtonBuyUpgradeSpeedIE()
	{
		GUI2D.Instance.PlayFX_YellowButtonShine( bikeUpgradeGUI.btn_upgradeBike_Speed );

		// Asks for the next level, current plus one; a false result leads to the not-enough-money
		// prompt.
		bool success = User.PurchaseUpgrade( (eBike)User.SelectedBike, User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.speed ) + 1, eUpgrade.speed );
		if ( success ) {
			SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_01 );

			PluginManager.social.ReportAchievement( eAchievement.UpgradeBike, 100f );

			// The max achievement needs all three upgrades at level 4.
			if ( User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.speed ) == 4 &&
				User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.handling ) == 4 &&
				User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.brake ) == 4 ) {
				PluginManager.social.ReportAchievement( eAchievement.UpgradeBikeMax, 100f );
			}

			SendUpgradeAnalytics();

			RefreshGUI();
		} else {
			SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_02 );
			yield return GUI2D.Instance.StartCoroutine( GUI2D.Instance.ShowYesNoGUI( Localization.Localize( "POPUP_not_enough_money" ), Localization.Localize( "BUTTON_yes" ), Localization.Localize( "BUTTON_no" ),
				delegate {
					// Choosing yes closes this screen and opens the shop.
					GUI2D.Instance.CloseGUI( this );
					GUI2D.Instance.OpenGUI( GUI2D.eID.shop, GUI2D.eID.garage, GUI2D.eID.none );
				} ) );
		}
	}

	/// <summary>
	/// Same flow as the speed handler, applied to handling.
	/// </summary>
	IEnumerator OnButtonBuyUpgradeHandlingIE()
	{
		GUI2D.Instance.PlayFX_YellowButtonShine( bikeUpgradeGUI.btn_upgradeBike_Handling );

		bool success = User.PurchaseUpgrade( (eBike)User.SelectedBike, User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.handling ) + 1, eUpgrade.handling );
		if ( success ) {
			SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_01 );

			PluginManager.social.ReportAchievement( eAchievement.UpgradeBike, 100f );

			if ( User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.speed ) == 4 &&
				User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.handling ) == 4 &&
				User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.brake ) == 4 ) {
				PluginManager.social.ReportAchievement( eAchievement.UpgradeBikeMax, 100f );
			}

			SendUpgradeAnalytics();

			RefreshGUI();
		} else {
			SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_02 );
			yield return GUI2D.Instance.StartCoroutine( GUI2D.Instance.ShowYesNoGUI( Localization.Localize( "POPUP_not_enough_money" ), Localization.Localize( "BUTTON_yes" ), Localization.Localize( "BUTTON_no" ),
				delegate {
					GUI2D.Instance.CloseGUI( this );
					GUI2D.Instance.OpenGUI( GUI2D.eID.shop, GUI2D.eID.garage, GUI2D.eID.none );
				} ) );
		}
	}

	/// <summary>
	/// Same flow as the speed handler, applied to eUpgrade.brake.
	/// </summary>
	IEnumerator OnButtonBuyUpgradeFuelIE()
	{
		GUI2D.Instance.PlayFX_YellowButtonShine( bikeUpgradeGUI.btn_upgradeBike_Fuel );

		bool success = User.PurchaseUpgrade( (eBike)User.SelectedBike, User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.brake ) + 1, eUpgrade.brake );
		if ( success ) {
			SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_01 );

			PluginManager.social.ReportAchievement( eAchievement.UpgradeBike, 100f );

			if ( User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.speed ) == 4 &&
				User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.handling ) == 4 &&
				User.GetBikeLevel( (eBike)User.SelectedBike, eUpgrade.brake ) == 4 ) {
				PluginManager.social.ReportAchievement( eAchievement.UpgradeBikeMax, 100f );
			}

			SendUpgradeAnalytics();

			RefreshGUI();
		} else {
			SoundManager.Instance.Play2D( SoundManager.eSoundClip2D.GUI_Button_02 );
			yield return GUI2D.Instance.StartCoroutine( GUI2D.Instance.ShowYesNoGUI( Localization.Localize( "POPUP_not_enough_money" ), Localization.Localize( "BUTTON_yes" ), Localization.Localize( "BUTTON_no" ),
				delegate {
					GUI2D.Instance.CloseGUI( this );
					GUI2D.Instance.OpenGUI( GUI2D.eID.shop, GUI2D.eID.garage, GUI2D.eID.none );
				} ) );
		}
	}

	/// <summary>
	/// Credits the run's cash once more before doubling, so a run worth 500 earns a further 500 and
	/// then shows $1000; the result data is doubled too so later readers see the new total.
	/// </summary>
	IEnumerator OnVideoCompleted()
	{
		Dictionary<string, string> analPars = new Dictionary<string, string>();
		PluginManager.analytics.TrackEvent( eEvent.VideoWatched_DoubleCash, analPars );

		User.EarnCash( cash );
		cash *= 2;
		GameLogic.Instance.resultData.cash *= 2;
		txt_cash.SetText( "$" + Util.FormatCash( cash ) );

		isCashDoubled = true;

		// Yields once so the method can serve as a coroutine.
		yield return 0;
	}

	/// <summary>
	/// Only forwards to the base cleanup.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

}
