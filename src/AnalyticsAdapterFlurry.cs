/// <summary>
/// Opens an analytics session once the device is online, waiting for the connection-opened event
/// while offline, then logs events by their enum name with optional string parameters and a timed
/// flag. Test-user mode 2 or 1 picks its own key; any other value uses the default key.
/// </summary>
public class AnalyticsAdapterFlurry : IAnalyticsAdapter {
	private bool initialized = false;
	public AnalyticsAdapterFlurry() {}

    public override void Init() {
		// Unsubscribing before a possible re-subscribe keeps at most one pending retry however
		// often this runs.
		PluginManager.OnConnectionOpened -= Init;
		if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable) {
			PluginManager.OnConnectionOpened += Init;
			return;
		}
		initialized = true;
		Prime31.FlurryAnalytics.setUserID (UnityEngine.SystemInfo.deviceUniqueIdentifier);
		if (User.TestUserAdsEnabled == 2) {
			Prime31.FlurryAnalytics.startSession (PlatformData.FlurryApiKey2, false);
		} else if (User.TestUserAdsEnabled == 1) {
			Prime31.FlurryAnalytics.startSession (PlatformData.FlurryApiKey1, false);
		} else {
			Prime31.FlurryAnalytics.startSession (PlatformData.FlurryApiKey, false);
		}
	}
    
    public override void TrackEvent(eEvent e, bool timed = false) {
		Prime31.FlurryAnalytics.logEvent (e.ToString(), timed);
	}

    public override void TrackEvent(eEvent e, System.Collections.Generic.Dictionary<string, string> par, bool timed = false) {
		Prime31.FlurryAnalytics.logEvent (e.ToString(), par, timed);
    }
}
