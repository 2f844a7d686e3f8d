// Stand-in for the Chartboost SDK (ad service; not rebuilt): ads are cached per location and shown
// at once by raising the SDK's callbacks; the host decides fill through Chartboost.noFill.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // callbacks the stand-in never raises (clicks, in-play ads)

namespace ChartboostSDK {

public class CBLocation {
	readonly string name;
	CBLocation(string name) { this.name = name ?? ""; }
	public static CBLocation locationFromName(string name) { return new CBLocation(name); }
	public override string ToString() { return name; }
	public override bool Equals(object obj) { return obj is CBLocation && ((CBLocation)obj).name == name; }
	public override int GetHashCode() { return name.GetHashCode(); }
}

public class CBSettings {
	public static readonly CBSettings Instance = new CBSettings();
	public string iOSAppId, iOSAppSecret;
}

public static class CBExternal {
	public static bool autoCacheAds = true, displayLoadingViewForMoreApps;
	public static void setAutoCacheAds(bool b) { autoCacheAds = b; }
	public static void setShouldDisplayLoadingViewForMoreApps(bool b) { displayLoadingViewForMoreApps = b; }
}

public static class Chartboost {
	/// <summary>Host setting: every cache request fails with NoAdFound.</summary>
	public static bool noFill;

	public static event Action<CBLocation> didCacheInterstitial, didDisplayInterstitial, didClickInterstitial, didDismissInterstitial, didCloseInterstitial;
	public static event Action<CBLocation> didCacheMoreApps, didDisplayMoreApps, didClickMoreApps, didDismissMoreApps, didCloseMoreApps;
	public static event Action<CBLocation> didCacheRewardedVideo, didDisplayRewardedVideo, didClickRewardedVideo, didDismissRewardedVideo, didCloseRewardedVideo, didCacheInPlay;
	public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial, didFailToLoadMoreApps, didFailToRecordClick, didFailToLoadRewardedVideo, didFailToLoadInPlay;
	public static event Action<CBLocation, int> didCompleteRewardedVideo;
	public static event Action didPauseClickForConfirmation, didCompleteAppStoreSheetFlow;

	static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), rewardedVideos = new HashSet<CBLocation>();

	/// <summary>
	/// Decides at once from reachability and noFill, unlike the Chartboost SDK, which loads over
	/// the network and reports later.
	/// </summary>
	static void cache(HashSet<CBLocation> cached, CBLocation location, Action<CBLocation> didCache, Action<CBLocation, CBImpressionError> didFail) {
		bool offline = Application.internetReachability == NetworkReachability.NotReachable;
		if (!offline && !noFill) {
			cached.Add(location);
			didCache?.Invoke(location);
		}
		else
			didFail?.Invoke(location, offline ? CBImpressionError.InternetUnavailable : CBImpressionError.NoAdFound);
	}

	// Uses up the cached ad: display, (rewarded) complete, dismiss, close; with none, a load failure.
	static void show(HashSet<CBLocation> cached, CBLocation location, Action<CBLocation> didDisplay, Action<CBLocation, int> didComplete,
			Action<CBLocation> didDismiss, Action<CBLocation> didClose, Action<CBLocation, CBImpressionError> didFail) {
		if (!cached.Remove(location)) {
			didFail?.Invoke(location, CBImpressionError.NoAdFound);
			return;
		}
		didDisplay?.Invoke(location);
		// Completion is raised right after display with a fixed reward of 1, whereas the SDK
		// raises it only once the video has been watched.
		didComplete?.Invoke(location, 1);
		didDismiss?.Invoke(location);
		didClose?.Invoke(location);
	}

	public static void cacheInterstitial(CBLocation location) { cache(interstitials, location, didCacheInterstitial, didFailToLoadInterstitial); }
	public static bool hasInterstitial(CBLocation location) { return interstitials.Contains(location); }
	public static void showInterstitial(CBLocation location) {
		show(interstitials, location, didDisplayInterstitial, null, didDismissInterstitial, didCloseInterstitial, didFailToLoadInterstitial);
	}

	public static void cacheRewardedVideo(CBLocation location) { cache(rewardedVideos, location, didCacheRewardedVideo, didFailToLoadRewardedVideo); }
	public static bool hasRewardedVideo(CBLocation location) { return rewardedVideos.Contains(location); }
	public static void showRewardedVideo(CBLocation location) {
		show(rewardedVideos, location, didDisplayRewardedVideo, didCompleteRewardedVideo, didDismissRewardedVideo, didCloseRewardedVideo, didFailToLoadRewardedVideo);
	}

	public static void showMoreApps(CBLocation location) {
		// Only logs and raises the three callbacks at once; the SDK shows its More Apps page and
		// raises them as the user closes it.
		Debug.Log("Chartboost: the More Games page would show here (" + location + ")");
		didDisplayMoreApps?.Invoke(location);
		didDismissMoreApps?.Invoke(location);
		didCloseMoreApps?.Invoke(location);
	}
}

}
