// Stand-in for the Heyzap SDK (ad mediation service; not rebuilt): fetch makes an ad available per
// tag, show plays it through the display states at once; the host decides fill through HeyzapAds.noFill.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds {
	public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;
	/// <summary>Host setting: every fetch fails.</summary>
	public static bool noFill;

	public static void start(string publisherId, int flags) { Debug.Log("Heyzap: start " + publisherId + " flags=" + flags); }
	public static void showMediationTestSuite() { Debug.Log("Heyzap: the mediation test suite would show here"); }
}

/// <summary>
/// The lifecycle the three ad types share (one set of statics per type T): fetch gives "available"
/// or "fetched_failed"; show of a fetched ad gives "show", "incentivized_result_complete" (for
/// HZIncentivizedAd), then "hide", using the ad up; show with nothing fetched gives "failed".
/// </summary>
public class HZAdStandIn<T> {
	static readonly HashSet<string> fetched = new HashSet<string>();
	protected static Action<string, string> listener;

	static void raise(string adState, string adTag) { listener?.Invoke(adState, adTag); }

	public static void fetch(string adTag) {
		bool fill = !HeyzapAds.noFill && Application.internetReachability != NetworkReachability.NotReachable;
		if (fill) fetched.Add(adTag);
		raise(fill ? "available" : "fetched_failed", adTag);
	}

	public static bool isAvailable(string adTag) { return fetched.Contains(adTag); }

	public static void show(string adTag) {
		if (!fetched.Remove(adTag)) {
			raise("failed", adTag);
			return;
		}
		raise("show", adTag);
		if (typeof(T) == typeof(HZIncentivizedAd)) raise("incentivized_result_complete", adTag);
		raise("hide", adTag);
	}
}

public class HZInterstitialAd : HZAdStandIn<HZInterstitialAd> {
	public delegate void AdDisplayListener(string adState, string adTag);
	public static void setDisplayListener(AdDisplayListener l) { listener = l == null ? null : l.Invoke; }
}

public class HZVideoAd : HZAdStandIn<HZVideoAd> {
	public delegate void AdDisplayListener(string adState, string adTag);
	public static void setDisplayListener(AdDisplayListener l) { listener = l == null ? null : l.Invoke; }
}

public class HZIncentivizedAd : HZAdStandIn<HZIncentivizedAd> {
	public delegate void AdDisplayListener(string adState, string adTag);
	public static void setDisplayListener(AdDisplayListener l) { listener = l == null ? null : l.Invoke; }
}
