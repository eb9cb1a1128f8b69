// Stand-in for the ad networks' SDKs: fullscreen ads, rewarded videos, the offerwall and the
// more-games page. Nothing reaches a network and nothing is drawn. Prints one line a call.
// Fullscreen ads are cached per network and location and a shown one is used up; a rewarded video
// is ready and plays to its end, unless the environment variable ADS_NO_VIDEO is set: then none is ready.
using System;
using System.Collections.Generic;

namespace Ads
{
	public static class AdNetworks
	{
		public static readonly HashSet<string> cachedFullscreenAds = new HashSet<string>();
		public static readonly List<string> shownAds = new List<string>();

		public static void CacheFullscreen(string network, string location)
		{
			Console.WriteLine("[Ads] cache fullscreen " + network + " " + location);
			cachedFullscreenAds.Add(network + "/" + location);
		}

		public static bool HasFullscreen(string network, string location)
		{
			bool has = cachedFullscreenAds.Contains(network + "/" + location);
			Console.WriteLine("[Ads] has fullscreen " + network + " " + location + ": " + has);
			return has;
		}

		public static void ShowFullscreen(string network, string location)
		{
			bool has = cachedFullscreenAds.Remove(network + "/" + location);
			Console.WriteLine("[Ads] show fullscreen " + network + " " + location + (has ? "" : " (none cached)"));
			if (has)
				shownAds.Add(network + "/" + location);
		}

		public static bool IsVideoReady(string network)
		{
			bool ready = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ADS_NO_VIDEO"));
			Console.WriteLine("[Ads] video ready " + network + ": " + ready);
			return ready;
		}

		public static void PlayVideo(string network, Action onFinished, Action onCancelled)
		{
			Console.WriteLine("[Ads] play video " + network + " (finished)");
			shownAds.Add(network + "/video");
			if (onFinished != null)
				onFinished();
		}

		public static void ShowOfferwall(string network)
		{
			Console.WriteLine("[Ads] show offerwall " + network);
		}

		public static void ShowMoreGames(string network)
		{
			Console.WriteLine("[Ads] show more games " + network);
		}
	}
}
