/*
 * Adapts the Chartboost SDK to the AdNetworkController interface as a lazily created singleton.
 * The static constructor sets the iOS app ID and signature, instantiates the Chartboost prefab and
 * turns off automatic caching; the base constructor then subscribes private handlers to
 * Chartboost's static events. Interstitial and rewarded-video events are logged and forwarded to
 * the base callbacks with the location name as the tag, while more-apps, in-play and app-store
 * events are only logged. Rewarded video serves as the incentivized ad; loadVideo requests nothing
 * and isVideoAvailable always returns false.
 */
using System;
using UnityEngine;
using ChartboostSDK;

public class ChartboostController : AdNetworkController
{
	public static readonly AdNetworkType adnetworkType;
	
	/// <summary>
	/// Lazily created by GetInstance; the private constructor keeps other code from building a
	/// second instance.
	/// </summary>
	private  static ChartboostController _Instance = null;
	
	private ChartboostController ()
	{

	}

	/// <summary>
	/// Runs once, before the first instance is built, so the SDK is configured before the base
	/// constructor subscribes the handlers. Only the iOS app ID and signature are set here, both
	/// read from the current platform's info. The Chartboost prefab must exist under a Resources
	/// folder; if it is missing, only an error is logged and setup continues.
	/// </summary>
	static ChartboostController()
	{
		Debug.Log("Chartboost - Init");
		CBSettings.Instance.iOSAppId = PlatformSettings.GetCurrentPlatformInfo().ChartBoostID;
		CBSettings.Instance.iOSAppSecret = PlatformSettings.GetCurrentPlatformInfo().ChartBoostSignature;

		UnityEngine.Object prefab = Resources.Load("Chartboost");
		if( prefab != null )
		  GameObject.Instantiate(prefab);
		else
			Debug.LogError("Exception: Make sure Chartboost prefab exists in Resources");
		
		// Auto-caching is off, so ads are cached only when loadInterstitial or loadIncentivizedAd
		// asks for them.
		CBExternal.setAutoCacheAds (false);
		CBExternal.setShouldDisplayLoadingViewForMoreApps (true);
	}

	/// <summary>
	/// Returns the one shared instance, creating it on first call; creation triggers the static
	/// constructor and then the base constructor's addListeners.
	/// </summary>
	public static ChartboostController GetInstance ()
	{
		if (_Instance == null)
			_Instance = new ChartboostController ();
		return _Instance;
	}

	public override AdNetworkType getAdNetworkType ()
	{
		return AdNetworkType.Chartboost;
	}
	
	/// <summary>
	/// Subscribes each handler to Chartboost's static events; removeListeners must unsubscribe the
	/// same set, so keep the two lists in step when adding an event.
	/// </summary>
	protected override void addListeners ()
	{
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didClickInterstitial += didClickInterstitial;
		Chartboost.didCacheInterstitial += didCacheInterstitial;
		Chartboost.didDisplayInterstitial += didDisplayInterstitial;
		Chartboost.didFailToLoadMoreApps += didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps += didDismissMoreApps;
		Chartboost.didCloseMoreApps += didCloseMoreApps;
		Chartboost.didClickMoreApps += didClickMoreApps;
		Chartboost.didCacheMoreApps += didCacheMoreApps;
		Chartboost.didDisplayMoreApps += didDisplayMoreApps;
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		Chartboost.didCompleteAppStoreSheetFlow += didCompleteAppStoreSheetFlow;
	}
	
	protected override void removeListeners ()
	{
		Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
		Chartboost.didDismissInterstitial -= didDismissInterstitial;
		Chartboost.didCloseInterstitial -= didCloseInterstitial;
		Chartboost.didClickInterstitial -= didClickInterstitial;
		Chartboost.didCacheInterstitial -= didCacheInterstitial;
		Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
		Chartboost.didFailToLoadMoreApps -= didFailToLoadMoreApps;
		Chartboost.didDismissMoreApps -= didDismissMoreApps;
		Chartboost.didCloseMoreApps -= didCloseMoreApps;
		Chartboost.didClickMoreApps -= didClickMoreApps;
		Chartboost.didCacheMoreApps -= didCacheMoreApps;
		Chartboost.didDisplayMoreApps -= didDisplayMoreApps;
		Chartboost.didFailToRecordClick -= didFailToRecordClick;

		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;

		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		Chartboost.didCompleteAppStoreSheetFlow -= didCompleteAppStoreSheetFlow;
	}

	/// <summary>
	/// Each handler logs the event and, where a matching base callback exists, forwards the
	/// location's string form as the tag; a null callback is skipped.
	/// </summary>
	private void didFailToLoadInterstitial (CBLocation location, CBImpressionError error)
	{
		Debug.Log ("- CBC - didFailToLoadInterstitial: "+location + " " + error);
		if (onInterstitialFailedLoading != null)
			onInterstitialFailedLoading (location.ToString ());
	}
	
	/// <summary>
	/// Dismiss, not close, raises onInterstitialClosed; didCloseInterstitial below only logs.
	/// </summary>
	private void didDismissInterstitial (CBLocation location)
	{
		Debug.Log ("- CBC - didDismissInterstitial: "+location);
		if (onInterstitialClosed != null)
			onInterstitialClosed (location.ToString ());
	}

	private void didClickInterstitial (CBLocation location)
	{
		Debug.Log ("- CBC - didClickInterstitial: "+location);
		if (onInterstitialClicked != null)
			onInterstitialClicked (location.ToString ());
	}
	private void didCloseInterstitial (CBLocation location)
	{
		Debug.Log ("- CBC - didCloseInterstitial: "+location);
	}
	
	private void didCacheInterstitial (CBLocation location)
	{
		Debug.Log ("- CBC - didCacheInterstitial: "+location);
		if (onInterstitialLoaded != null)
			onInterstitialLoaded (location.ToString ());
	}
	
	public void didDisplayInterstitial (CBLocation location)
	{
		Debug.Log ("- CBC - didDisplayInterstitial: "+location);
		if (onInterstitialShowed != null)
			onInterstitialShowed (location.ToString ());
	}

	/// <summary>
	/// More-apps events are only logged and have no base callback.
	/// </summary>
	private void didFailToLoadMoreApps (CBLocation location, CBImpressionError error)
	{
		Debug.Log ("- CBC - didFailToLoadMoreApps: "+location + " " + error);
	}
	
	private void didDismissMoreApps (CBLocation location)
	{
		Debug.Log ("- CBC - didDismissMoreApps: "+location);
	}
	
	private void didClickMoreApps (CBLocation location)
	{
		Debug.Log ("- CBC - didClickMoreApps: "+location);
	}
	
	private void didCloseMoreApps (CBLocation location)
	{
		Debug.Log ("- CBC - didCloseMoreApps: "+location);
	}
	
	private void didCacheMoreApps (CBLocation location)
	{
		Debug.Log ("- CBC - didCacheMoreApps: "+location);
	}
	
	private void didDisplayMoreApps (CBLocation location)
	{
		Debug.Log ("- CBC - didDisplayMoreApps: "+location);
	}
	
	private void didFailToRecordClick (CBLocation location, CBImpressionError error)
	{
		Debug.LogWarning ("- CBC - didFailToRecordClick: "+location + " " + error);
	}

	/// <summary>
	/// Rewarded-video events feed the incentivized-ad callbacks.
	/// </summary>
	private void didFailToLoadRewardedVideo (CBLocation location, CBImpressionError error)
	{
		Debug.LogWarning ("- CBC - didFailToLoadRewardedVideo: "+location + " " + error);
		if (onIncentivizedAdFailedLoading != null)
			onIncentivizedAdFailedLoading (location.ToString ());
	}
	
	private void didDismissRewardedVideo (CBLocation location)
	{
		Debug.Log ("- CBC - didDismissRewardedVideo: "+location);
		if (onIncentivizedAdClosed != null)
			onIncentivizedAdClosed (location.ToString ());
	}

	private void didClickRewardedVideo (CBLocation location)
	{
		Debug.Log ("- CBC - didClickRewardedVideo: "+location);
		if (onIncentivizedAdClicked != null)
			onIncentivizedAdClicked (location.ToString ());
	}
	private void didCloseRewardedVideo (CBLocation location)
	{
		Debug.Log ("- CBC - didCloseRewardedVideo: "+location);
	}
	
	private void didCacheRewardedVideo (CBLocation location)
	{
		Debug.Log ("- CBC - didCacheRewardedVideo: "+location);
		if (onIncentivizedAdLoaded != null)
			onIncentivizedAdLoaded (location.ToString ());
	}
	
	/// <summary>
	/// The reward amount is logged but not passed on; listeners receive only the location name.
	/// </summary>
	private void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		Debug.Log ("- CBC - didCompleteRewardedVideo: "+location + " " + reward);
		if (onIncentivizedAdCompleted != null)
			onIncentivizedAdCompleted (location.ToString ());
	}
	
	private void didDisplayRewardedVideo (CBLocation location)
	{
		Debug.Log ("- CBC - didDisplayRewardedVideo: "+location);
		if (onIncentivizedAdShowed != null)
			onIncentivizedAdShowed (location.ToString ());
	}
	
	/// <summary>
	/// In-play, click-confirmation and app-store-sheet events are only logged.
	/// </summary>
	private void didCacheInPlay (CBLocation location)
	{
		Debug.Log ("- CBC - didCacheInPlay: "+location);
	}
	
	private void didLoadInPlay(CBLocation location)
	{
		Debug.Log ("- CBC - didLoadInPlay: "+location);
	}
	
	private void didFailToLoadInPlay (CBLocation location, CBImpressionError error)
	{
		Debug.LogWarning ("- CBC - didFailToLoadInPlay: "+location + " " + error);
	}
	
	private void didPauseClickForConfirmation ()
	{
		Debug.Log ("- CBC - didPauseClickForConfirmation");
	}
	
	private void didCompleteAppStoreSheetFlow ()
	{
		Debug.Log ("- CBC - didCompleteAppStoreSheetFlow");
	}

	/// <summary>
	/// The tag becomes a Chartboost location by name, so load, check and show must use the same tag
	/// to refer to one cached ad.
	/// </summary>
	public override void showInterstitial(string adTag = "Default")
	{
		Chartboost.showInterstitial(CBLocation.locationFromName(adTag));
	}

	/// <summary>
	/// Logs a warning when an ad is already cached for the tag but still requests caching; the
	/// result arrives through didCacheInterstitial or didFailToLoadInterstitial.
	/// </summary>
	public override void loadInterstitial(string adTag = "Default")
	{
		if(isInterstitialAvailable(adTag))
		{
			Debug.LogWarning("Chartbost - Should not be happening");
		}

		Chartboost.cacheInterstitial(CBLocation.locationFromName(adTag));
	}

	public override bool isInterstitialAvailable(string adTag)
	{
		return Chartboost.hasInterstitial(CBLocation.locationFromName(adTag));
	}

	public override void showVideo (string adTag="Default")
	{
		Chartboost.hasInterstitial(CBLocation.locationFromName(adTag));
	}

	/// <summary>
	/// Only logs; no load request is made and no video callback will fire.
	/// </summary>
	public override void loadVideo (string adTag="Default")
	{
		// Chartboost doesn't support
		Debug.Log("- CBC - Chartboost doesn't support video direct call. Or you wanna try incentivized ad?");
	}

	/// <summary>
	/// Callers relying on this see video as never available from this network.
	/// </summary>
	public override bool isVideoAvailable (string adTag)
	{
		// Chartboost doesn't support
		Debug.Log("- CBC - Chartboost doesn't support video call. Return false.");
		return false;
	}

	/// <summary>
	/// Shows the rewarded video cached for the tag; display, completion and dismissal come back
	/// through the rewarded-video handlers.
	/// </summary>
	public override void showIncentivizedAd(string adTag="Default")
	{
		Chartboost.showRewardedVideo (CBLocation.locationFromName(adTag));
	}

	/// <summary>
	/// Same pattern as loadInterstitial: warns when an ad is already cached, then requests caching
	/// of a rewarded video.
	/// </summary>
	public override void loadIncentivizedAd(string adTag="Default")
	{
		if(isIncentivizedAdAvailable(adTag))
		{
			Debug.LogWarning("Chartbost - Should not be happening");
		}

		Chartboost.cacheRewardedVideo(CBLocation.locationFromName(adTag));
	}

	public override bool isIncentivizedAdAvailable(string adTag)
	{
		return Chartboost.hasRewardedVideo(CBLocation.locationFromName(adTag));
	}
	
	/// <summary>
	/// Static, so it can be called without the instance, and it takes a Chartboost location
	/// directly rather than a tag string.
	/// </summary>
	public static void showMoreApps(CBLocation location)
	{
		Chartboost.showMoreApps(location);
	}
}
