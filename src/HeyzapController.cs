/*
 * Adapts the Heyzap SDK to the AdNetworkController interface as a lazily created singleton. The
 * static constructor starts the SDK with the platform's Heyzap ID and automatic fetching disabled,
 * so ads arrive only through the load methods. The base constructor then builds three delegates,
 * one per ad kind, that turn Heyzap's state strings into the base callbacks with the ad tag, and
 * registers each with its ad class. Load, show and availability calls pass the tag straight to the
 * matching Heyzap ad class.
 */
using System;
using UnityEngine;

public class HeyzapController : AdNetworkController
{
	private  static HeyzapController _Instance = null;
	
	private HeyzapController ()
	{

	}

	/// <summary>
	/// Runs once, before the first instance exists, so the SDK is started before addListeners
	/// registers the display listeners.
	/// </summary>
	static HeyzapController()
	{
		Debug.Log("Heyzap - Init");
		HeyzapAds.start(PlatformSettings.GetCurrentPlatformInfo().heyzapID, HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
	}
	
	/// <summary>
	/// Returns the one shared instance, creating it on first call.
	/// </summary>
	public static HeyzapController GetInstance ()
	{
		if (_Instance == null)
			_Instance = new HeyzapController ();
		return _Instance;
	}
	
	public override AdNetworkType getAdNetworkType ()
	{
		return AdNetworkType.Heyzap;
	}

	/// <summary>
	/// Hold the delegates registered in addListeners; removeListeners clears them.
	/// </summary>
	private HZInterstitialAd.AdDisplayListener _interstitialListener;
	private HZVideoAd.AdDisplayListener _videoListener;
	private HZIncentivizedAd.AdDisplayListener _incentivizedAdListener;

	protected override void addListeners()
	{
		// Each state string is tested against every branch in turn; a state that matches none
		// raises nothing. For example, "available" with tag "Default" raises
		// onInterstitialLoaded("Default"). Only this listener logs its states.
		_interstitialListener = delegate(string adState, string adTag){
			if( adState.Equals("show") )
			{
				Debug.Log("- HZC - show interstitial");
				if(onInterstitialShowed != null)
					onInterstitialShowed(adTag);
			}
			if( adState.Equals("hide") )
			{
				Debug.Log("- HZC - hide interstitial");
				if(onInterstitialClosed != null)
					onInterstitialClosed(adTag);
			}
			if( adState.Equals("click") )
			{
				Debug.Log("- HZC - click interstitial");
				if(onInterstitialClicked != null)
					onInterstitialClicked(adTag);
			}
			if( adState.Equals("failed") )
			{
				Debug.Log("- HZC - failed interstitial");
				if(onInterstitialFailedShowing != null)
					onInterstitialFailedShowing(adTag);
			}
			if( adState.Equals("available") )
			{
				Debug.Log("- HZC - available interstitial");
				if(onInterstitialLoaded != null)
					onInterstitialLoaded(adTag);
			}
			if( adState.Equals("fetched_failed") )
			{
				Debug.Log("- HZC - fetched_failed interstitial");
				if(onInterstitialFailedLoading != null)
					onInterstitialFailedLoading(adTag);
			}
			if( adState.Equals("audio_starting") )
			{
				Debug.Log("- HZC - audio_starting interstitial");
				if(onInterstitialAudioStarted != null)
					onInterstitialAudioStarted(adTag);
			}
			if( adState.Equals("audio_finished") )
			{
				Debug.Log("- HZC - audio_finished interstitial");
				if(onInterstitialAudioFinished != null)
					onInterstitialAudioFinished(adTag);
			}
		};

		HZInterstitialAd.setDisplayListener(_interstitialListener);

		// Same state mapping as interstitials, onto the video callbacks, without logging.
		_videoListener = delegate(string adState, string adTag){
			if( adState.Equals("show") )
			{
				if(onVideoShowed != null)
					onVideoShowed(adTag);
			}
			if( adState.Equals("hide") )
			{
				if(onVideoClosed != null)
					onVideoClosed(adTag);
			}
			if( adState.Equals("click") )
			{
				if(onVideoClicked != null)
					onVideoClicked(adTag);
			}
			if( adState.Equals("failed") )
			{
				if(onVideoFailedShowing != null)
					onVideoFailedShowing(adTag);
			}
			if( adState.Equals("available") )
			{
				if(onVideoLoaded != null)
					onVideoLoaded(adTag);
			}
			if( adState.Equals("fetched_failed") )
			{
				if(onVideoFailedLoading != null)
					onVideoFailedLoading(adTag);
			}
			if( adState.Equals("audio_starting") )
			{
				if(onVideoAudioStarted != null)
					onVideoAudioStarted(adTag);
			}
			if( adState.Equals("audio_finished") )
			{
				if(onVideoAudioFinished != null)
					onVideoAudioFinished(adTag);
			}
		};

		HZVideoAd.setDisplayListener(_videoListener);

		// Same mapping onto the incentivized callbacks, plus incentivized_result_complete and
		// incentivized_result_incomplete, which raise onIncentivizedAdCompleted and
		// onIncentivizedAdIncompleted.
		_incentivizedAdListener = delegate(string adState, string adTag){
			if( adState.Equals("show") )
			{
				if(onIncentivizedAdShowed != null)
					onIncentivizedAdShowed(adTag);
			}
			if( adState.Equals("hide") )
			{
				if(onIncentivizedAdClosed != null)
					onIncentivizedAdClosed(adTag);
			}
			if( adState.Equals("click") )
			{
				if(onIncentivizedAdClicked != null)
					onIncentivizedAdClicked(adTag);
			}
			if( adState.Equals("failed") )
			{
				if(onIncentivizedAdFailedShowing != null)
					onIncentivizedAdFailedShowing(adTag);
			}
			if( adState.Equals("available") )
			{
				if(onIncentivizedAdLoaded != null)
					onIncentivizedAdLoaded(adTag);
			}
			if( adState.Equals("fetched_failed") )
			{
				if(onIncentivizedAdFailedLoading != null)
					onIncentivizedAdFailedLoading(adTag);
			}
			if( adState.Equals("audio_starting") )
			{
				if(onIncentivizedAdAudioStarted != null)
					onIncentivizedAdAudioStarted(adTag);
			}
			if( adState.Equals("audio_finished") )
			{
				if(onIncentivizedAdAudioFinished != null)
					onIncentivizedAdAudioFinished(adTag);
			}
			if( adState.Equals("incentivized_result_complete") )
			{
				if (onIncentivizedAdCompleted != null)
					onIncentivizedAdCompleted(adTag);
			}
			if( adState.Equals("incentivized_result_incomplete") )
			{
				if (onIncentivizedAdIncompleted != null)
					onIncentivizedAdIncompleted(adTag);
			}
		};
		
		HZIncentivizedAd.setDisplayListener(_incentivizedAdListener);
	}

	/// <summary>
	/// Drops the stored delegate references; no Heyzap call is made here.
	/// </summary>
	protected override void removeListeners()
	{
		_interstitialListener = null;
		_videoListener = null;
		_incentivizedAdListener = null;
	}

	/// <summary>
	/// Shows the ad for the tag; outcome states such as show, hide and failed return through the
	/// interstitial listener.
	/// </summary>
	public override void showInterstitial(string adTag="Default")
	{
		HZInterstitialAd.show(adTag);
	}
	
	/// <summary>
	/// Starts a fetch for the tag; success or failure comes back as the "available" or
	/// "fetched_failed" state.
	/// </summary>
	public override void loadInterstitial(string adTag="Default")
	{
		HZInterstitialAd.fetch(adTag);
	}
	
	public override bool isInterstitialAvailable(string adTag)
	{
		return HZInterstitialAd.isAvailable(adTag);
	}

	public override void showVideo(string adTag="Default")
	{
		HZVideoAd.show(adTag);
	}
	
	public override void loadVideo(string adTag="Default")
	{
		HZVideoAd.fetch(adTag);
	}
	
	public override bool isVideoAvailable(string adTag)
	{
		return HZVideoAd.isAvailable(adTag);
	}
	
	/// <summary>
	/// The complete and incomplete results arrive through the incentivized listener after show.
	/// </summary>
	public override void showIncentivizedAd(string adTag="Default")
	{
		HZIncentivizedAd.show(adTag);
	}
	
	public override void loadIncentivizedAd(string adTag="Default")
	{
		HZIncentivizedAd.fetch(adTag);
	}
	
	public override bool isIncentivizedAdAvailable(string adTag)
	{
		return HZIncentivizedAd.isAvailable(adTag);
	}

	/// <summary>
	/// Opens Heyzap's mediation test suite; it is an instance method, so it needs GetInstance
	/// first.
	/// </summary>
	public void showMediationTestSuite()
	{
		HeyzapAds.showMediationTestSuite();
	}
}
