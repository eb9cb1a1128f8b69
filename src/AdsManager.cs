/*
 * Caches and shows fullscreen ads, plays rewarded videos and opens the offerwall and the more-games
 * page through the ad networks. Fullscreen ads are shown only while AdsEnabled, which a no-ads
 * purchase switches off; rewarded videos stay available. Each shown fullscreen ad is followed by
 * caching the next one for the same network and location. A video reports its end through
 * OnVideoFinished, or OnVideoCancelled when it is closed early.
 */
using UnityEngine;
using System;
using Ads;

public class AdsManager {
	public bool AdsEnabled = true;
	public Action OnVideoFinished;
	public Action OnVideoCancelled;

	const string defaultLocation = "Default";

	/// <summary>
	/// Fullscreen ads without a named network come from the first of these that has one cached.
	/// </summary>
	eAdNetwork[] fullscreenNetworks = { eAdNetwork.Chartboost, eAdNetwork.Admob };
	eAdNetwork videoNetwork = eAdNetwork.UnityAds;

	public void CacheFullscreenAd(string location = defaultLocation) {
		foreach (eAdNetwork network in fullscreenNetworks) {
			CacheFullscreenAd(network, location);
		}
	}

	public void CacheFullscreenAd(eAdNetwork network, string location = defaultLocation) {
		AdNetworks.CacheFullscreen(network.ToString(), location);
	}

	public bool HasCachedFullscreenAd(eAdNetwork network, string location = defaultLocation) {
		return AdNetworks.HasFullscreen(network.ToString(), location);
	}

	public void ShowFullscreenAd(string location = defaultLocation) {
		foreach (eAdNetwork network in fullscreenNetworks) {
			if (HasCachedFullscreenAd(network, location)) {
				ShowFullscreenAd(network, location);
				return;
			}
		}
	}

	public void ShowFullscreenAd(eAdNetwork network, string location = defaultLocation) {
		if (!AdsEnabled) return;
		AdNetworks.ShowFullscreen(network.ToString(), location);
		CacheFullscreenAd(network, location);
	}

	public bool IsVideoAdAvailable() {
		return AdNetworks.IsVideoReady(videoNetwork.ToString());
	}

	public void ShowVideoAd() {
		AdNetworks.PlayVideo(videoNetwork.ToString(), () => {
			if (OnVideoFinished != null) OnVideoFinished();
		}, () => {
			if (OnVideoCancelled != null) OnVideoCancelled();
		});
	}

	public void ShowOfferwall(eAdNetwork network) {
		AdNetworks.ShowOfferwall(network.ToString());
	}

	public void ShowMoreGames() {
		AdNetworks.ShowMoreGames(eAdNetwork.Chartboost.ToString());
	}
}
