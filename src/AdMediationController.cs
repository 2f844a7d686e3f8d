/*
 * Picks one ad network by weight and runs a coroutine that loads and then shows an interstitial, a
 * video or an incentivized ad on it, passing each network's events on through the static actions.
 * Nothing is set up until RemoteServiceController reports the remote app config fetched (with
 * either result) or failed to start fetching. init then reads the mediation profile from
 * AppConfigController, subscribes to each listed network and starts the repeating auto-show
 * timers. Three flags tie the parts together: the routine flag and the showing flag gate auto-show
 * through canLoadAndShowFullScreenAd, and the load-failed flag carries failures from network
 * callbacks or the timeout back into the routine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows full-screen ads through the networks of the app config's mediation profile, choosing one
/// by weight for each load-and-show routine; starts once the remote app config has been fetched or
/// failed to start.
/// </summary>
public class AdMediationController : MonoBehaviour {
	
	/// <summary>
	/// Static, so listeners subscribe without holding the instance; each is null-checked before it
	/// is raised, so having no subscriber is fine.
	/// </summary>
	public static System.Action OnInited;
	public static System.Action OnInterstitialLoadAndShowRoutineStarted;
	public static System.Action OnVideoLoadAndShowRoutineStarted;
	public static System.Action OnIncentivizedAdLoadAndShowRoutineStarted;
	public static System.Action OnInterstitialShowed;
	public static System.Action OnInterstitialFailedShowing;
	public static System.Action OnInterstitialFailedLoading;
	public static System.Action OnVideoShowed;
	public static System.Action OnVideoFailedShowing;
	public static System.Action OnVideoFailedLoading;
	public static System.Action OnIncentivizedAdShowed;
	public static System.Action OnIncentivizedAdFailedShowing;
	public static System.Action OnIncentivizedAdFailedLoading;
	public static System.Action OnIncentivizedAdCompleted;
	
	/// <summary>
	/// A load that neither succeeds nor fails within this time counts as failed, as a network that
	/// does not serve the ad type (Chartboost has no plain video) never answers.
	/// </summary>
	public float loadTimeoutSec = 10f;
	
	/// <summary>
	/// Set by the first controller to pass the duplicate check in Awake; GetInstance returns null
	/// before that.
	/// </summary>
	static AdMediationController _Instance;
	
	List<AdNetworkController> _adNetworks = new List<AdNetworkController>();
	/// <summary>
	/// Parallel to _adNetworks: the weight at index i belongs to the network at index i, both taken
	/// from the same profile entry.
	/// </summary>
	List<int> _weights = new List<int>();
	bool _inited = false;
	bool _isInLoadAndShowRoutine = false;
	bool _isFullScreenAdShowing = false;
	/// <summary>
	/// Written by the failure callbacks and by the timeout, read by the routine; loadAndShowAd
	/// clears it before each load.
	/// </summary>
	bool _isLoadFailed = false;
	
	void Awake() {
		// The count includes this object, so a second controller destroys its own game object
		// before subscribing, and only the first one ever receives config events.
		if (FindObjectsOfType(typeof(AdMediationController)).Length > 1) {
			Debug.LogWarning("More than 1 AdMediationController. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
		addListener();
	}
	
	public static AdMediationController GetInstance() {
		return _Instance;
	}
	
	void addListener() {
		RemoteServiceController.OnRemoteAppConfigFetched += onRemoteAppConfigFetched;
		RemoteServiceController.OnRemoteAppConfigFailedToStartFetching += onRemoteAppConfigFailedToStartFetching;
	}
	
	void removeListener() {
		RemoteServiceController.OnRemoteAppConfigFetched -= onRemoteAppConfigFetched;
		RemoteServiceController.OnRemoteAppConfigFailedToStartFetching -= onRemoteAppConfigFailedToStartFetching;
		foreach (AdNetworkController anc in _adNetworks) {
			removeAdNetworkListener(anc);
		}
	}
	
	void OnDestroy() {
		removeListener();
	}
	
	/// <summary>
	/// The fetch result is ignored: a failed fetch still runs init with whatever currentAppConfig
	/// holds at that point.
	/// </summary>
	void onRemoteAppConfigFetched(bool succeed) {
		init();
	}
	
	void onRemoteAppConfigFailedToStartFetching() {
		init();
	}
	
	/// <summary>
	/// A later config callback sets the networks and auto-show timers up anew from its profile.
	/// </summary>
	void init() {
		// Unsubscribing before clearing, and CancelInvoke, keep a repeated init from doubling
		// handlers or auto-show timers.
		foreach (AdNetworkController anc in _adNetworks) {
			removeAdNetworkListener(anc);
		}
		_adNetworks.Clear();
		_weights.Clear();
		CancelInvoke();
		AdMediationProfile adMediationProfile = AppConfigController.GetInstance().currentAppConfig.adMediationProfile;
		foreach (AdNetworkProfile anp in adMediationProfile.adNetworkProfiles) {
			// Any network type other than AdNetworkType.Chartboost gets the HeyzapController
			// instance. A network listed twice is subscribed twice, so its events reach these
			// handlers twice, and it is chosen under both weights.
			AdNetworkController anc = getAdNetworkController(anp.network);
			addAdNetworkListener(anc);
			_adNetworks.Add(anc);
			_weights.Add(anp.weight);
		}
		startAutoShow("autoShowInterstitial", adMediationProfile.autoShowInterstitialInterval);
		startAutoShow("autoShowVideo", adMediationProfile.autoShowVideoInterval);
		startAutoShow("autoShowIncentivizedAd", adMediationProfile.autoShowIncentivizedAdInterval);
		_inited = true;
		if (OnInited != null) {
			OnInited();
		}
	}
	
	AdNetworkController getAdNetworkController(AdNetworkType ant) {
		switch (ant) {
			case AdNetworkType.Chartboost:
				return ChartboostController.GetInstance();
			default:
				return HeyzapController.GetInstance();
		}
	}
	
	void addAdNetworkListener(AdNetworkController anc) {
		anc.onInterstitialShowed += onInterstitialShowed;
		// All three closed events share onAdClosed, which only clears the showing flag.
		anc.onInterstitialClosed += onAdClosed;
		anc.onInterstitialFailedShowing += onInterstitialFailedShowing;
		anc.onInterstitialFailedLoading += onInterstitialFailedLoading;
		anc.onVideoShowed += onVideoShowed;
		anc.onVideoClosed += onAdClosed;
		anc.onVideoFailedShowing += onVideoFailedShowing;
		anc.onVideoFailedLoading += onVideoFailedLoading;
		anc.onIncentivizedAdShowed += onIncentivizedAdShowed;
		anc.onIncentivizedAdClosed += onAdClosed;
		anc.onIncentivizedAdFailedShowing += onIncentivizedAdFailedShowing;
		anc.onIncentivizedAdFailedLoading += onIncentivizedAdFailedLoading;
		anc.onIncentivizedAdCompleted += onIncentivizedAdCompleted;
	}
	
	void removeAdNetworkListener(AdNetworkController anc) {
		anc.onInterstitialShowed -= onInterstitialShowed;
		anc.onInterstitialClosed -= onAdClosed;
		anc.onInterstitialFailedShowing -= onInterstitialFailedShowing;
		anc.onInterstitialFailedLoading -= onInterstitialFailedLoading;
		anc.onVideoShowed -= onVideoShowed;
		anc.onVideoClosed -= onAdClosed;
		anc.onVideoFailedShowing -= onVideoFailedShowing;
		anc.onVideoFailedLoading -= onVideoFailedLoading;
		anc.onIncentivizedAdShowed -= onIncentivizedAdShowed;
		anc.onIncentivizedAdClosed -= onAdClosed;
		anc.onIncentivizedAdFailedShowing -= onIncentivizedAdFailedShowing;
		anc.onIncentivizedAdFailedLoading -= onIncentivizedAdFailedLoading;
		anc.onIncentivizedAdCompleted -= onIncentivizedAdCompleted;
	}
	
	#region Ad Network Events
	void onInterstitialShowed(string adTag) { adShowed(OnInterstitialShowed); }
	void onInterstitialFailedShowing(string adTag) { adFailedShowing(OnInterstitialFailedShowing); }
	void onInterstitialFailedLoading(string adTag) { adFailedLoading(OnInterstitialFailedLoading); }
	void onVideoShowed(string adTag) { adShowed(OnVideoShowed); }
	void onVideoFailedShowing(string adTag) { adFailedShowing(OnVideoFailedShowing); }
	void onVideoFailedLoading(string adTag) { adFailedLoading(OnVideoFailedLoading); }
	void onIncentivizedAdShowed(string adTag) { adShowed(OnIncentivizedAdShowed); }
	void onIncentivizedAdFailedShowing(string adTag) { adFailedShowing(OnIncentivizedAdFailedShowing); }
	void onIncentivizedAdFailedLoading(string adTag) { adFailedLoading(OnIncentivizedAdFailedLoading); }
	
	void onIncentivizedAdCompleted(string adTag) {
		if (OnIncentivizedAdCompleted != null) {
			OnIncentivizedAdCompleted();
		}
	}
	
	void onAdClosed(string adTag) {
		_isFullScreenAdShowing = false;
	}
	
	void adShowed(System.Action a) {
		_isFullScreenAdShowing = true;
		if (a != null) {
			a();
		}
	}
	
	void adFailedShowing(System.Action a) {
		_isFullScreenAdShowing = false;
		if (a != null) {
			a();
		}
	}
	
	void adFailedLoading(System.Action a) {
		// This flag is the signal loadAndShowAd polls; the public action is raised after it is
		// set.
		_isLoadFailed = true;
		if (a != null) {
			a();
		}
	}
	#endregion
	
	#region Load And Show
	public void loadAndShowInterstitial(float delay, bool switchNetworkOnFail) {
		StartCoroutine(loadAndShowRoutine(ADType.Interstitial, OnInterstitialLoadAndShowRoutineStarted, delay, switchNetworkOnFail));
	}
	
	public void loadAndShowVideo(float delay, bool switchNetworkOnFail) {
		StartCoroutine(loadAndShowRoutine(ADType.Video, OnVideoLoadAndShowRoutineStarted, delay, switchNetworkOnFail));
	}
	
	public void loadAndShowIncentivizedAd(float delay, bool switchNetworkOnFail) {
		StartCoroutine(loadAndShowRoutine(ADType.IncentivizedAd, OnIncentivizedAdLoadAndShowRoutineStarted, delay, switchNetworkOnFail));
	}
	
	/// <summary>
	/// A failed load is tried once more on the next network of the profile when switching is asked
	/// for; otherwise its failure event stands.
	/// </summary>
	IEnumerator loadAndShowRoutine(ADType adType, System.Action routineStarted, float delay, bool switchNetworkOnFail) {
		// Set before the delay, so auto-show skips while a routine is still waiting; the public
		// loadAndShow methods themselves do not check it.
		_isInLoadAndShowRoutine = true;
		if (routineStarted != null) {
			routineStarted();
		}
		yield return new WaitForSeconds(delay);
		
		int index = MathUtils.RandomSelectWithWeight(_weights);
		yield return StartCoroutine(loadAndShowAd(_adNetworks[index], adType));
		// Only one retry: with three networks and index 2, the second try goes to (2 + 1) % 3 = 0,
		// the first in the list. With one network canSwitchAdNetwork is false and the failure
		// stands.
		if (_isLoadFailed && switchNetworkOnFail && canSwitchAdNetwork()) {
			Debug.Log("- AMC - Switch ad network from " + _adNetworks[index].getAdNetworkType());
			yield return StartCoroutine(loadAndShowAd(_adNetworks[(index + 1) % _adNetworks.Count], adType));
		}
		_isInLoadAndShowRoutine = false;
	}
	
	IEnumerator loadAndShowAd(AdNetworkController anc, ADType adType) {
		Debug.Log("- AMC - Load " + adType + " on " + anc.getAdNetworkType());
		// Cleared before the load call, so a failure callback raised while the load call is still
		// running is still seen by the loop below.
		_isLoadFailed = false;
		switch (adType) {
			case ADType.Interstitial: anc.loadInterstitial(); break;
			case ADType.Video: anc.loadVideo(); break;
			case ADType.IncentivizedAd: anc.loadIncentivizedAd(); break;
		}
		float timeout = Time.time + loadTimeoutSec;
		// Checks once a frame until the ad is available, a failure is reported or the timeout
		// passes.
		while (!_isLoadFailed && !isAdAvailable(anc, adType)) {
			if (Time.time >= timeout) {
				Debug.LogWarning("- AMC - " + adType + " not loaded on " + anc.getAdNetworkType() + " in time");
				// A timeout raises the same failure action and sets the same flag as a network's
				// own failure, so the caller's switch to the next network treats both alike.
				adFailedLoading(adType == ADType.Interstitial ? OnInterstitialFailedLoading : adType == ADType.Video ? OnVideoFailedLoading : OnIncentivizedAdFailedLoading);
				break;
			}
			yield return null;
		}
		// Either kind of failure ends this attempt without calling show.
		if (_isLoadFailed) {
			yield break;
		}
		switch (adType) {
			case ADType.Interstitial: anc.showInterstitial(); break;
			case ADType.Video: anc.showVideo(); break;
			case ADType.IncentivizedAd: anc.showIncentivizedAd(); break;
		}
	}
	
	bool isAdAvailable(AdNetworkController anc, ADType adType) {
		switch (adType) {
			// Availability is always asked for the "Default" placement.
			case ADType.Interstitial: return anc.isInterstitialAvailable("Default");
			case ADType.Video: return anc.isVideoAvailable("Default");
			default: return anc.isIncentivizedAdAvailable("Default");
		}
	}
	#endregion
	
	#region Auto Show
	/// <summary>
	/// An interval of 0 or less turns that ad type off; otherwise the method runs first after
	/// interval seconds and then every interval seconds, until the next init or OnDestroy cancels
	/// it.
	/// </summary>
	void startAutoShow(string methodName, int interval) {
		if (interval > 0) {
			InvokeRepeating(methodName, interval, interval);
		}
	}
	
	void autoShowInterstitial() {
		if (canLoadAndShowFullScreenAd()) {
			// Auto-show always loads with no delay and asks for a switch to the next network on
			// failure.
			loadAndShowInterstitial(0f, true);
		}
	}
	
	void autoShowVideo() {
		if (canLoadAndShowFullScreenAd()) {
			loadAndShowVideo(0f, true);
		}
	}
	
	void autoShowIncentivizedAd() {
		if (canLoadAndShowFullScreenAd()) {
			loadAndShowIncentivizedAd(0f, true);
		}
	}
	#endregion
	
	public bool canLoadAndShowFullScreenAd() {
		// All four must hold: init has run, no routine is running, no ad is on screen, and the
		// device reports a reachable network, which the program's offline command turns off.
		return _inited && !_isInLoadAndShowRoutine && !_isFullScreenAdShowing && Application.internetReachability != NetworkReachability.NotReachable;
	}
	
	public bool canSwitchAdNetwork() {
		return _adNetworks.Count > 1;
	}
	
	public bool isFullScreenAdShowing() {
		return _isFullScreenAdShowing;
	}
}
