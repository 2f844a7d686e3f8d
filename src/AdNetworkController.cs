/*
 * Abstract base for ad network adapters. Subclasses implement load, show and availability checks
 * for interstitials, videos and incentivized ads. They report outcomes through public
 * Action<string> callback fields that carry the ad tag or location name. The protected constructor
 * calls init and then addListeners, so each subclass wires its SDK events as soon as it is built.
 * removeListeners runs only from the finalizer.
 */
using System;
using UnityEngine;

public abstract class AdNetworkController
{

	/// <summary>
	/// Callbacks are plain fields, so assigning one replaces any earlier handler; the subclasses
	/// shown check for null before invoking.
	/// </summary>
	public Action<string> onInterstitialShowed;
	public Action<string> onInterstitialClosed;
	public Action<string> onInterstitialClicked;
	public Action<string> onInterstitialFailedShowing;
	public Action<string> onInterstitialLoaded;
	public Action<string> onInterstitialFailedLoading;
	public Action<string> onInterstitialAudioStarted;
	public Action<string> onInterstitialAudioFinished;

	public Action<string> onVideoShowed;
	public Action<string> onVideoClosed;
	public Action<string> onVideoClicked;
	public Action<string> onVideoFailedShowing;
	public Action<string> onVideoLoaded;
	public Action<string> onVideoFailedLoading;
	public Action<string> onVideoAudioStarted;
	public Action<string> onVideoAudioFinished;

	public Action<string> onIncentivizedAdShowed;
	public Action<string> onIncentivizedAdClosed;
	public Action<string> onIncentivizedAdClicked;
	public Action<string> onIncentivizedAdFailedShowing;
	public Action<string> onIncentivizedAdLoaded;
	public Action<string> onIncentivizedAdFailedLoading;
	public Action<string> onIncentivizedAdCompleted;
	public Action<string> onIncentivizedAdIncompleted;
	public Action<string> onIncentivizedAdAudioStarted;
	public Action<string> onIncentivizedAdAudioFinished;

	public abstract AdNetworkType getAdNetworkType();
	protected abstract void addListeners();
	protected abstract void removeListeners();
	
	public abstract void showInterstitial(string adTag="Default");
	public abstract void loadInterstitial(string adTag="Default");
	public abstract bool isInterstitialAvailable(string adTag);

	public abstract void showVideo(string adTag="Default");
	public abstract void loadVideo(string adTag="Default");
	public abstract bool isVideoAvailable(string adTag);

	public abstract void showIncentivizedAd(string adTag="Default");
	public abstract void loadIncentivizedAd(string adTag="Default");
	public abstract bool isIncentivizedAdAvailable(string adTag);
	
	/// <summary>
	/// Both calls are virtual and dispatch to the derived overrides before the derived constructor
	/// body runs.
	/// </summary>
	protected AdNetworkController ()
	{
		init();
		addListeners();
	}
	
	~AdNetworkController ()
	{
		removeListeners();
	}

	protected virtual void init ()
	{
	}
}
