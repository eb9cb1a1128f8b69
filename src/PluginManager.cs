/*
 * Lives in every scene and gives the game its services: ads, purchases, social, analytics and the
 * core services. The managers and their adapters are static and made once, by the first
 * PluginManager to wake, so later scenes find them, and what subscribed to them, unchanged. Each
 * scene's PluginManager becomes Instance. It raises OnConnectionOpened when the network becomes
 * reachable and passes the engine's pause and focus calls on as OnApplicationPauseEvent and
 * OnApplicationFocusEvent.
 */
using UnityEngine;
using System;

public class PluginManager : MonoBehaviour {
	public static PluginManager Instance;

	public static AdsManager ads;
	public static IAPManager iap;
	public static SocialManager social;
	public static AnalyticsManager analytics;
	public static CoreManager core;

	public static event Action OnConnectionOpened;
	public static event Action<bool> OnApplicationPauseEvent;
	public static event Action<bool> OnApplicationFocusEvent;

	static NetworkReachability reachability;

	void Awake() {
		Instance = this;

		if (core == null) {
			reachability = Application.internetReachability;
			// Ads come first: loading the user's data switches them off after a no-ads purchase,
			// and the analytics adapter is the first to read the user.
			ads = new AdsManager();
			iap = new IAPManager();
			if (Application.isEditor) {
				core = new CoreManager(new CoreAdapterEditor());
			} else {
				core = new CoreManager(new CoreAdapterGP());
			}
			analytics = new AnalyticsManager(new AnalyticsAdapterFlurry());
			social = new SocialManager(new SocialAdapterFacebook(), new SocialAdapterGP());
		}
	}

	void Update() {
		NetworkReachability now = Application.internetReachability;
		if (reachability == NetworkReachability.NotReachable && now != NetworkReachability.NotReachable) {
			if (OnConnectionOpened != null) OnConnectionOpened();
		}
		reachability = now;
	}

	void OnApplicationPause(bool pause) {
		if (OnApplicationPauseEvent != null) OnApplicationPauseEvent(pause);
	}

	void OnApplicationFocus(bool focus) {
		if (OnApplicationFocusEvent != null) OnApplicationFocusEvent(focus);
	}
}
