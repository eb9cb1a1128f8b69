/*
 * Runs as the game's single scene controller. It sets up input, physics and frame rate, then opens
 * the first screen for the loaded scene. It subscribes to the purchase, rewarded-video and share
 * events of PluginManager and drops those subscriptions when destroyed. Rewarded-video and share
 * results are passed on to one-shot callbacks that callers store in static fields just before they
 * start a video or a share. On pause it saves the user and schedules reminders. On resume it
 * clears the reminders and either reloads the garage or pauses the race.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {
	public static Game Instance;
	public Transform carHeadlight, Arrow;

	[HideInInspector]
	public float dt = 0;
	
	/// <summary>
	/// One-shot coroutine factories. Whichever video event fires first runs its own action, then
	/// clears both, so a stored action never runs for a later video.
	/// </summary>
	public static dOnIEnumerator LastVideoAction = null, LastVideoCancelledAction = null;
	
	public static Action<eSocialAdapter> LastShareAction = null;
	public static Action<eSocialAdapter, String> LastShareFailedAction = null;

	/// <summary>
	/// Kept in PlayerPrefs as 1 or 0, so it survives restarts and the device event is sent once per
	/// install.
	/// </summary>
	private bool WasDeviceSent
	{
		get{return PlayerPrefs.GetInt("WasDeviceSent", 0) == 1;}
		set{PlayerPrefs.SetInt("WasDeviceSent", value ? 1 : 0);}
	}

	void Awake() {
		Instance = this;
		Input.multiTouchEnabled = true;
		//INIT physics - hit trigger
		Physics.queriesHitTriggers = true;
		Physics2D.queriesHitTriggers = true;
		Application.targetFrameRate = 60;

		DateTime time = User.LastFacebookShareTime;
		// Only the calendar day is compared, so the share becomes available again after midnight
		// and not 24 hours later.
		if (time.Year != DateTime.Now.Year || time.Month != DateTime.Now.Month || time.Day != DateTime.Now.Day)
		{
			//resharing time
			User.IsFacebookShared = false;
		}
		else
		{
			User.IsFacebookShared = true;
		}
	}
	
	void Start () {
		Init();
		
		// Removing the handler before adding it leaves exactly one subscription, even if one was
		// already attached.
		PluginManager.iap.OnPurchaseSuccess -= OnPurchaseSuccess;
		PluginManager.iap.OnPurchaseSuccess += OnPurchaseSuccess;

		PluginManager.ads .OnVideoFinished  -= OnVideoCompleted;
		PluginManager.ads .OnVideoFinished  += OnVideoCompleted;
		PluginManager.ads .OnVideoCancelled -= OnVideoCancelled;
		PluginManager.ads .OnVideoCancelled += OnVideoCancelled;

		PluginManager.social.OnShared		+= OnShareSuccess;
		PluginManager.social.OnShareFailed	+= OnShareFailed;

		if (!WasDeviceSent)
		{
			PluginManager.analytics.TrackEvent(eEvent.DeviceModel, new Dictionary<string, string>{{"model", SystemInfo.deviceModel}});
			WasDeviceSent = true;
		}

		// The "LVL8Reached" key makes this event fire once, on the first launch where MissionLevel
		// is 8 or more.
		if (User.MissionLevel >= 8 && PlayerPrefs.GetInt("LVL8Reached", 0) == 0)
		{
			PlayerPrefs.SetInt("LVL8Reached", 1);

			Dictionary<string, string> analyticsParams = new Dictionary<string, string>();
			PluginManager.analytics.TrackEvent(eEvent.UnlockPoliceChase, analyticsParams);
		}
	}
	
	void OnDestroy()
	{
		PluginManager.iap.OnPurchaseSuccess -= OnPurchaseSuccess;

		PluginManager.ads .OnVideoFinished  -= OnVideoCompleted;
		PluginManager.ads .OnVideoCancelled -= OnVideoCancelled;

		PluginManager.social.OnShared		-= OnShareSuccess;
		PluginManager.social.OnShareFailed	-= OnShareFailed;

		Instance = null;
	}
	
	public void Init()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Scene index 1 is the garage, where a new player is first shown the new-version notice
		// and then starter-bike selection if they own neither starter bike. Any other scene opens
		// the race HUD.
		if (Application.loadedLevel == 1) {// 1 - Garage scene
			if (User.IsPlayerFromVersion1)
			{
				User.IsPlayerFromVersion1 = false;
				GUI2D.Instance.OpenGUI(GUI2D.eID.newversioninfo);
			}
			else if (User.IsBikeOwned(eBike.Scooter)==false && User.IsBikeOwned(eBike.Speedster)==false)
				GUI2D.Instance.OpenGUI(GUI2D.eID.startBikeSelect);
			else
				GUI2D.Instance.OpenGUI(GUI2D.eID.garage);
		}else{
			GUI2D.Instance.OpenGUI(GUI2D.eID.hud);// Scene 2 - Main
		}
	}
	
	/// <summary>
	/// Reads through Instance, so it needs a live Game object.
	/// </summary>
	public static float DeltaTime {get{return Instance.dt;}}
	
	public static int GetScreenWidth() {
		// The height is fixed at 750 units and the width follows the device aspect. For example, a
		// 1920x1080 screen gives 750/1080*1920 = 1333.3, truncated to 1333.
		return (int)(GetScreenHeight() / (float)Screen.height * Screen.width);
	}

	public static int GetScreenHeight() {
		return 750;
	}
	
	public static float GetScreenAspectScale() {
		// Gives 1 at the 1334x750 design ratio. For example, a 1024x768 screen gives a width of
		// 1000 and a scale of 1000/750/1.7787 ≈ 0.75.
		return (float)GetScreenWidth()/GetScreenHeight()/(1334f/750);//Graphic Resolution is 1334x750
	}

	public static float GetWidthAspectScale (){
		return GetScreenWidth()/1334f;
	}

	void OnPurchaseSuccess(eIAP iap)
	{
		// The coroutine runs on the GUI2D object, so its popups are tied to that object's
		// lifetime.
		GUI2D.Instance.StartCoroutine(OnPurchaseSuccessIE(iap));
	}

	IEnumerator OnPurchaseSuccessIE(eIAP iap)
	{
		Dictionary<string, string> analPars = new Dictionary<string, string>();
		analPars.Add("IAP", iap.ToString());
		PluginManager.analytics.TrackEvent(eEvent.IAPBought, analPars);

		// Every product except these three is consumed so that it can be bought again.
		if (iap != eIAP.DoubleCash_NC && iap != eIAP.NoAds_NC && iap != eIAP.Premium_NC)
		{
			PluginManager.iap.ConsumeProduct(iap);
		}

		switch (iap)
		{
			case eIAP.DoubleCash_NC:
			{
				User.HasDoubleCashIAP = true;
				User.SaveData();
				
				// The IAPDC, IAPNA and IAPPR flags make the thank-you popup appear only on the
				// first grant. Restored purchases set the flag again quietly.
				if (PlayerPrefs.GetInt("IAPDC", 0) == 0)
				{
					yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(0, Localization.Localize("SHOP_double_cash_earned")));
				}

				PlayerPrefs.SetInt("IAPDC", 1);
			}break;
			case eIAP.NoAds_NC:
			{
				User.HasNoAdsIAP = true;
				User.SaveData();
				PluginManager.ads.AdsEnabled = false;

				if (PlayerPrefs.GetInt("IAPNA", 0) == 0)
				{
					yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(0, Localization.Localize("SHOP_no_ads_earned")));
				}
				
				PlayerPrefs.SetInt("IAPNA", 1);
			}break;
			case eIAP.IapPack0_C:
			{
				// Pack N pays the value at index N+1 of iapPackValues.
				User.EarnCash(ShopGUI.iapPackValues[1]);
				yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(0, string.Format(Localization.Localize("SHOP_money_earned"), Util.FormatCash(ShopGUI.iapPackValues[1]))));
			}break;
			case eIAP.IapPack1_C:
			{
				User.EarnCash(ShopGUI.iapPackValues[2]);
				yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(0, string.Format(Localization.Localize("SHOP_money_earned"), Util.FormatCash(ShopGUI.iapPackValues[2]))));
			} break;
			case eIAP.IapPack2_C:
			{
				User.EarnCash(ShopGUI.iapPackValues[3]);
				yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(0, string.Format(Localization.Localize("SHOP_money_earned"), Util.FormatCash(ShopGUI.iapPackValues[3]))));
			} break;
			case eIAP.IapPack3_C:
			{
				User.EarnCash(ShopGUI.iapPackValues[4]);
				yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(0, string.Format(Localization.Localize("SHOP_money_earned"), Util.FormatCash(ShopGUI.iapPackValues[4]))));
			} break;
			case eIAP.Premium_NC:
			{
				User.HasPremiumIAP = true;
				User.HasDoubleCashIAP = true;
				User.HasNoAdsIAP = true;
				User.SaveData();
				PluginManager.ads.AdsEnabled = false;

				if (PlayerPrefs.GetInt("IAPPR", 0) == 0)
				{
					yield return GUI2D.Instance.StartCoroutine(GUI2D.Instance.ShowPopupGUI(0, Localization.Localize("SHOP_premium_earned")));
					if (GUI2D.Instance.buyPremiumGUI != null)
					{
						// Closes the premium offer screen once the popup has been dismissed.
						GUI2D.Instance.HandleNavigationBack(GUI2D.Instance.buyPremiumGUI);
					}
				}

				PlayerPrefs.SetInt("IAPPR", 1);
			}break;
			default:
				break;
		}
	}

	void OnVideoCompleted()
	{
		if (LastVideoAction != null)
		{
			// The action is run as a coroutine on GUI2D, so the reward flow can wait on popups.
			GUI2D.Instance.StartCoroutine(LastVideoAction());
		}
		LastVideoAction = null;
		LastVideoCancelledAction = null;
	}

	void OnVideoCancelled()
	{
		if (LastVideoCancelledAction != null)
		{
			GUI2D.Instance.StartCoroutine(LastVideoCancelledAction());
		}
		LastVideoAction = null;
		LastVideoCancelledAction = null;
	}

	public void OnShareSuccess(eSocialAdapter adapter)
	{
		if (LastShareAction != null)
		{
			LastShareAction(adapter);
		}
		// Both share callbacks are cleared after either outcome, mirroring the video handlers.
		LastShareAction = null;
		LastShareFailedAction = null;
	}

	public void OnShareFailed(eSocialAdapter adapter, string msg)
	{
		if (LastShareFailedAction != null)
		{
			LastShareFailedAction(adapter, msg);
		}
		LastShareAction = null;
		LastShareFailedAction = null;
	}

	float pauseTime=0;

	void OnApplicationPause(bool pause) {
		if (pause)
		{
			// realtimeSinceStartup is used because it keeps counting while timeScale is changed.
			pauseTime = Time.realtimeSinceStartup;
			User.SaveData();
			ScheduleLocalNotification();
		}
		else if (PluginManager.Instance != null)
		{
			PluginManager.core.ClearLocalNotifications();
		}

		if (!pause)
		{
			// A multiplayer race left for more than 2 seconds is abandoned by loading the garage
			// scene, but only while the bike is still short of z 5000. The early return skips the
			// pause menu.
			if (Time.realtimeSinceStartup - pauseTime > 2 && GameLogic.Instance!=null && User.GameMode == eGameMode.Multiplayer && BikeController.Instance != null)
			{
				if (BikeController.Instance.transform.position.z<5000) {
					Debug.Log("ccc - LoadLevel - Game.cs 303 - " + (Time.realtimeSinceStartup - pauseTime));
					Application.LoadLevel((int)eScene.Garage);
					return;
				}
			}
			// Single-player races are frozen and put behind the pause menu unless a revive is
			// running.
			if (User.GameMode != eGameMode.Multiplayer && GUI2D.Instance.GetHUD()!=null && GUI2D.Instance.GetHUD().hudState == 1 && GUI2D.Instance.GetHUD().IsReviveInProgress == false) {
				BikeController.Instance.Pause(true);
				GUI2D.Instance.CloseGUI(GUI2D.Instance.GetHUD());
				GUI2D.Instance.OpenGUI(GUI2D.eID.pause, GUI2D.eID.garage, GUI2D.eID.hud);
			}
		}
	}

	public void OpenFacebookPage() {
		if (IsAppInstalled("com.facebook.katana")) {
			Application.OpenURL("fb://page/100000000000001");
		} else {
			Application.OpenURL("http://www.facebook.com/100000000000001");
		}
	}
		
	/// <summary>
	/// Waits for the request to finish. On an error it falls back to opening the web page.
	/// </summary>
	IEnumerator WaitForRequest(WWW www) {
		yield return www;
		if (www.error == null) {
			print("Sucess!: " + www.text);
		} else {
			print("Facebook Error: " + www.error);
			Application.OpenURL("http://www.facebook.com/100000000000001");
		}
	}
	
	public static List<string> links = new List<string>{
		"http://images.example/shot1.png",
		"http://images.example/shot2.png",
		"http://images.example/shot3.png"};
	public delegate IEnumerator dOnIEnumerator();

	/// <summary>
	/// Uses JNI on the Android activity to walk every installed package and compare names exactly.
	/// It needs an Android player.
	/// </summary>
	public static bool IsAppInstalled(String bundleId){
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject installedPackages = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
		int size = installedPackages.Call<int>("size");
		for(int i = 0; i < size; i++) {
			// Each list entry is a PackageInfo object, whose packageName field is read.
			AndroidJavaObject packageInfo = installedPackages.Call<AndroidJavaObject>("get", i);;
			string packageName = packageInfo.Get<string>("packageName");
			if(packageName.CompareTo(bundleId)==0){
				return true;
			}
		}
		return false;
	}

	void Update()
	{
		// Runs each frame so that lives recharge while the game is open.
		User.UpdateLives();
	}

	void ScheduleLocalNotification() {
		// Clears earlier reminders so that repeated pauses don't stack duplicates.
		PluginManager.core.ClearLocalNotifications();
		
		float time = (float)User.GetRechargeCountdown();
		// The running countdown already covers one life, and each further missing life adds 300.
		// For example, with 3 lives and a countdown of 120, missingLives is 2 and time is 120 +
		// 600 = 720.
		float missingLives = User.USER_MAX_LIVES - User.Lives - 1 /* One should already be recharged */;
		
		time += missingLives * User.LIVES_RECHARGE_TIME;
		
		// With full lives, missingLives would be -1, so time is forced to 0 and no recharge
		// reminder is sent. Premium players also get none.
		if (User.Lives == User.USER_MAX_LIVES || User.HasPremiumIAP)
		{
			time = 0;	// No need for lives countdown notification
		}
		
		if (time > 0)
		{
			PluginManager.core.SendLocalNotification(time, Localization.Localize("NOTI_Recharged"), CoreManager.eNotificationRepeatInterval.None);
		}
		
		// The return reminders are always scheduled at these fixed delays, whatever the lives
		// state.
		PluginManager.core.SendLocalNotification(60 * 60 * 24, 			Localization.Localize("NOTI_Day1"), CoreManager.eNotificationRepeatInterval.None);
		PluginManager.core.SendLocalNotification(60 * 60 * 24 * 3, 			Localization.Localize("NOTI_Day2"), CoreManager.eNotificationRepeatInterval.None);
		PluginManager.core.SendLocalNotification(60 * 60 * 24 * 7, 			Localization.Localize("NOTI_Day3"), CoreManager.eNotificationRepeatInterval.None);
		
		// We don't need to later clear local notifications because they are cleared every time the game is opened
	}

	void OnIpodMusicChecked(bool isPlaying) {
		User.IsIpodMusicPlaying = isPlaying;
		// Halves game audio while outside music is playing and restores full volume otherwise.
		if (isPlaying){
			AudioListener.volume = 0.5f;
		} else {
			AudioListener.volume = 1.0f;
		}
	}

}
