/*
 * Forwards tracked events to the IAnalyticsAdapter given to the constructor, which it starts with
 * Init. Without an adapter, it logs a message instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AnalyticsManager {
	IAnalyticsAdapter analyticsAdapter;

	public AnalyticsManager(IAnalyticsAdapter analyticsAdapter) {
		this.analyticsAdapter = analyticsAdapter;
		if (analyticsAdapter != null) {
			analyticsAdapter.Init();
		}
	}

	public void TrackEvent(eEvent e, Dictionary<string, string> pars, bool timed = false) {
		if (analyticsAdapter != null) {
			analyticsAdapter.TrackEvent(e, pars, timed);
		} else {
			Debug.Log("There is no analyticsAdapter attached!");
		}
	}
}
