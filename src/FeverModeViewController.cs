/*
 * Drives the fever-mode button: a fill bar showing saved slots against the slots needed, a front
 * layer tinted enabled or disabled, particle, shake and scale effects, and a tutorial overlay.
 * Events from FeverModeSystemController, AdMediationController and CreatureGenerator drive it; the
 * handlers are subscribed in Awake and unsubscribed in OnDestroy. Bar changes are animated by
 * playing tp_dummy, whose local y is copied into the bar's fillAmount in LateUpdate while
 * _isInTransition is set. The "ShowVideoTutorial" PlayerPrefs flag blocks clicks and keeps the
 * button dimmed until the tutorial has been shown.
 */
using UnityEngine;

public class FeverModeViewController : MonoBehaviour {

	public UISprite uis_feverMode;
	public UISprite uis_feverModeFrontLayer;
	public TweenScale ts_feverModeBtn;
	/// <summary>
	/// Used only to animate a number: its local position y carries the fill amount from the from.y
	/// value to the to.y value.
	/// </summary>
	public TweenPosition tp_dummy;
	public Color c_enable;
	public Color c_disable;
	public GameObject go_tutorial;
	public TweenPosition tp_feverBtnShakeEff;
	public GameObject feverModeEff;
	public ParticleSystem[] ps_feverBtnEff;
	
	/// <summary>
	/// Length in seconds of the bar animation when the slot count changes.
	/// </summary>
	public float addSlotSec = 0.5f;
	
	/// <summary>
	/// Set when AdMediationController raises OnInited; until then clicks are ignored and refreshes
	/// keep the front layer dimmed.
	/// </summary>
	bool _inited = false;
	bool _isInTransition = false;
	float _targetValue = 0f;
	float _currentValue;
	float _valueBarMovingSpeed;
	
	static FeverModeViewController _Instance;
	
	void Awake () {
		if (GameObject.FindObjectsOfType (typeof(FeverModeViewController)).Length > 1) {
			Destroy (this);
		}

		_Instance = this;
		updateFeverModeBtnFrontLayer (false);
		addListener ();

		// In debug builds with the debug platform setting, the tutorial flag is reset to 0 on each
		// Awake so the tutorial can run again.
		if (PlatformSettings.GetInstance ().isDebug && Debug.isDebugBuild) {
			PlayerPrefs.SetInt ("ShowVideoTutorial", 0);
			PlayerPrefs.Save ();
		}
	}

	void Start () {
		updateFeverModeBtn ();
	}
	
	public static FeverModeViewController GetInstance(){
		return _Instance;
	}
	
	void addListener(){
		FeverModeSystemController.OnFeverModeUpdate += onFeverModeUpdate;
		FeverModeSystemController.OnFeverModeStart += onFeverModeStart;
		FeverModeSystemController.OnFeverModeEnd += onFeverModeEnd;
		AdMediationController.OnInterstitialLoadAndShowRoutineStarted += onInterstitialLoadAndShowRoutineStarted;
		AdMediationController.OnIncentivizedAdLoadAndShowRoutineStarted += onIncentivizedAdLoadAndShowRoutineStarted;
		AdMediationController.OnVideoLoadAndShowRoutineStarted += onVideoLoadAndShowRoutineStarted;
		AdMediationController.OnInterstitialShowed += onInterstitialShowed;
		AdMediationController.OnInterstitialFailedShowing += onInterstitialFailedShowing;
		AdMediationController.OnInterstitialFailedLoading += onInterstitialFailedLoading;
		AdMediationController.OnIncentivizedAdShowed += onIncentivizedAdShowed;
		AdMediationController.OnIncentivizedAdFailedShowing += onIncentivizedAdFailedShowing;
		AdMediationController.OnIncentivizedAdFailedLoading += onIncentivizedAdFailedLoading;
		AdMediationController.OnVideoShowed += onVideoShowed;
		AdMediationController.OnVideoFailedShowing += onVideoFailedShowing;
		AdMediationController.OnVideoFailedLoading += onVideoFailedLoading;
		AdMediationController.OnInited += onInited;
		CreatureGenerator.OnEmptyGenedChar += onEmptyGenedChar;
	}
	
	void removeListener(){
		FeverModeSystemController.OnFeverModeUpdate -= onFeverModeUpdate;
		FeverModeSystemController.OnFeverModeStart -= onFeverModeStart;
		FeverModeSystemController.OnFeverModeEnd -= onFeverModeEnd;
		AdMediationController.OnInterstitialLoadAndShowRoutineStarted -= onInterstitialLoadAndShowRoutineStarted;
		AdMediationController.OnIncentivizedAdLoadAndShowRoutineStarted -= onIncentivizedAdLoadAndShowRoutineStarted;
		AdMediationController.OnVideoLoadAndShowRoutineStarted -= onVideoLoadAndShowRoutineStarted;
		AdMediationController.OnInterstitialShowed -= onInterstitialShowed;
		AdMediationController.OnInterstitialFailedShowing -= onInterstitialFailedShowing;
		AdMediationController.OnInterstitialFailedLoading -= onInterstitialFailedLoading;
		AdMediationController.OnIncentivizedAdShowed -= onIncentivizedAdShowed;
		AdMediationController.OnIncentivizedAdFailedShowing -= onIncentivizedAdFailedShowing;
		AdMediationController.OnIncentivizedAdFailedLoading -= onIncentivizedAdFailedLoading;
		AdMediationController.OnVideoShowed -= onVideoShowed;
		AdMediationController.OnVideoFailedShowing -= onVideoFailedShowing;
		AdMediationController.OnVideoFailedLoading -= onVideoFailedLoading;
		AdMediationController.OnInited -= onInited;
		CreatureGenerator.OnEmptyGenedChar -= onEmptyGenedChar;
	}
	
	void OnDestroy () {
		removeListener ();
	}
	
	/// <summary>
	/// The transition ends only when fillAmount exactly equals _targetValue; finishTweening also
	/// clears the flag and snaps the bar to the target.
	/// </summary>
	void LateUpdate () {
		if (_isInTransition) {
			uis_feverMode.fillAmount = tp_dummy.transform.localPosition.y;
			if (uis_feverMode.fillAmount == _targetValue) {
				_isInTransition = false;
			}
		}
	}
	
	/// <summary>
	/// Does nothing until ad mediation is ready, the tutorial flag is set and no bar animation is
	/// running. Example: with 5 slots saved and slotToFeverMode 5, fever mode starts; with 3 saved,
	/// a video ad is requested instead.
	/// </summary>
	public void clickedFeverModeBtn () {
		Debug.Log ("FeverMode: clicked feverMode btn");
		if (!_inited) {
			return;
		}

		if (PlayerPrefs.GetInt ("ShowVideoTutorial", 0) == 0) {
			Debug.Log ("FeverMode: Tutorial not finished, ignore");
			return;
		}

		if (!_isInTransition) {
			showVideoTutorial (false);
			if (GameData.GetInstance ().currentPlayerData.savedFeverModeSlot >= GameController.GetInstance ().slotToFeverMode) {

				// While a full-screen ad is showing, the click is dropped rather than queued.
				if (!AdMediationController.GetInstance ().isFullScreenAdShowing ()) {
					startFeverMode ();
					FlurryController.logEvent ("@Start Fever Mode");
				}
			}else{
				// In the editor no ad is shown and finishedVideo is called at once.
				if(Application.isEditor){
					FeverModeSystemController.GetInstance().finishedVideo();
				}else{
					Debug.Log ("FeverMode: attempt to show video");
					// Dimmed before the request; the ad shown and failed handlers set the enabled
					// tint again.
					updateFeverModeBtnFrontLayer (false);
					FeverModeSystemController.GetInstance ().showVideoAds ();
					FlurryController.logEvent ("@Manual Clicked Fever mode Btn To Show Video");
				}
			}
		}
	}
	
	/// <summary>
	/// Snaps the bar to the target and stops the particles and shake. A full bar (1 or more) starts
	/// the pulsing scale, which turns the particles and shake back on.
	/// </summary>
	public void finishTweening () {
		_isInTransition = false;
		uis_feverMode.fillAmount = _targetValue;
		endFeverModeBtnEff ();
		if (uis_feverMode.fillAmount >= 1) {
			startFeverModeBtnScale ();
		}else {
			endFeverModeBtnScale ();
		}
	}
	
	void onFeverModeUpdate () {
		// Refreshes the bar after 0.5 seconds instead of at once.
		Invoke ("updateFeverModeBtn", 0.5f);
	}
	
	void onFeverModeStart () {
		Debug.Log ("FeverMode: eff start");
		startFeverModeEff ();
	}
	
	void onFeverModeEnd () {
		Debug.Log ("FeverMode: eff end");
		finishFeverModeEff ();
	}
	
	/// <summary>
	/// Each ad load-and-show routine dims the button; the shown and failed handlers below restore
	/// the enabled tint.
	/// </summary>
	void onInterstitialLoadAndShowRoutineStarted () {
		updateFeverModeBtnFrontLayer (false);
	}
	
	void onIncentivizedAdLoadAndShowRoutineStarted () {
		updateFeverModeBtnFrontLayer (false);
	}
	
	void onVideoLoadAndShowRoutineStarted () {
		updateFeverModeBtnFrontLayer (false);
	}
	
	void onInterstitialShowed () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	void onInterstitialFailedShowing () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	void onInterstitialFailedLoading () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	void onIncentivizedAdShowed () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	void onIncentivizedAdFailedShowing () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	void onIncentivizedAdFailedLoading () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	void onVideoShowed () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	void onVideoFailedShowing () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	void onVideoFailedLoading () {
		updateFeverModeBtnFrontLayer (true);
	}
	
	/// <summary>
	/// Acts only while the tutorial flag is 0, so it runs once. It shows the tutorial, sets and
	/// saves the flag, enables the button and passes slotToFeverMode to addFeverModeSlot.
	/// </summary>
	void onEmptyGenedChar () {
		if (PlayerPrefs.GetInt ("ShowVideoTutorial", 0) == 0) {
			showVideoTutorial (true);
			PlayerPrefs.SetInt ("ShowVideoTutorial", 1);
			PlayerPrefs.Save ();
			updateFeverModeBtnFrontLayer (true);
			FeverModeSystemController.GetInstance ().addFeverModeSlot (GameController.GetInstance ().slotToFeverMode);
		}
	}

	void onInited () {
		_inited = true;
		updateFeverModeBtnFrontLayer (true);
	}

	/// <summary>
	/// While the tutorial flag is 0, the tint is c_disable whatever b is.
	/// </summary>
	public void updateFeverModeBtnFrontLayer (bool b) {

		if (PlayerPrefs.GetInt ("ShowVideoTutorial", 0) == 0) {
			uis_feverModeFrontLayer.color = c_disable;
		}else {
			uis_feverModeFrontLayer.color = (b) ? c_enable : c_disable;
		}
	}
	
	void showVideoTutorial (bool b) {
		go_tutorial.SetActive (b);
	}
	
	public void updateFeverModeBtn () {
		if (uis_feverMode == null) {
			return;
		}

		updateFeverModeBtnFrontLayer (_inited);
		// The float cast avoids integer division: 3 saved of 5 gives 0.6, not 0. The ratio can go
		// above 1 if more slots are saved than needed.
		_targetValue = ((float)GameData.GetInstance ().currentPlayerData.savedFeverModeSlot / GameController.GetInstance ().slotToFeverMode);
		// Animates from the current fill to the new ratio over addSlotSec; particles and shake
		// start only when the bar grows.
		if (uis_feverMode.fillAmount != _targetValue) {
			Debug.Log ("FeverMode: Update btn with difference value");
			tp_dummy.from.y = uis_feverMode.fillAmount;
			tp_dummy.to.y = _targetValue;
			tp_dummy.duration = addSlotSec;
			tp_dummy.ResetToBeginning ();
			tp_dummy.Play ();
			_isInTransition = true;
			if (tp_dummy.to.y > tp_dummy.from.y) {
				startFeverModeBtnEff ();
			}
		}
	}

	/// <summary>
	/// Drains the bar from 1 to 0 over feverModeSec. Because _isInTransition stays set during the
	/// drain, further clicks are ignored until it ends.
	/// </summary>
	void startFeverMode () {
		Debug.Log ("FeverMode: startFeverMode");
		FeverModeSystemController.GetInstance ().feverMode ();
		_targetValue = 0;
		tp_dummy.from.y = 1f;
		tp_dummy.to.y = 0;
		tp_dummy.duration = GameController.GetInstance ().feverModeSec;
		tp_dummy.ResetToBeginning ();
		tp_dummy.Play ();
		_isInTransition = true;
		endFeverModeBtnScale ();
		startFeverModeBtnShake ();
	}
	
	/// <summary>
	/// An emission rate of 20 turns the button particles on; endFeverModeBtnEff sets it to 0 to
	/// stop new particles.
	/// </summary>
	public void startFeverModeBtnEff () {
		for (int i = 0; i < ps_feverBtnEff.Length; i++) {
			ps_feverBtnEff [i].emissionRate = 20f;
		}
		startFeverModeBtnShake ();
	}
	
	public void endFeverModeBtnEff () {
		for (int i = 0; i < ps_feverBtnEff.Length; i++) {
			ps_feverBtnEff [i].emissionRate = 0;
		}
		endFeverModeBtnShake ();
	}
	
	public void startFeverModeBtnShake () {
		tp_feverBtnShakeEff.enabled = true;
		tp_feverBtnShakeEff.Play ();
	}
	
	/// <summary>
	/// Rewinds the shake tween so the next start begins from its first frame.
	/// </summary>
	public void endFeverModeBtnShake () {
		tp_feverBtnShakeEff.enabled = false;
		tp_feverBtnShakeEff.ResetToBeginning ();
	}
	
	public void startFeverModeBtnScale () {
		ts_feverModeBtn.enabled = true;
		ts_feverModeBtn.Play ();
		startFeverModeBtnEff ();
	}
	
	/// <summary>
	/// Scale is set back to 1 because disabling the tween leaves it wherever it stopped.
	/// </summary>
	public void endFeverModeBtnScale () {
		ts_feverModeBtn.enabled = false;
		ts_feverModeBtn.transform.localScale = new Vector3 (1, 1, 1);
	}
	
	public void startFeverModeEff () {
		feverModeEff.SetActive (true);
	}
	
	public void finishFeverModeEff () {
		Debug.Log ("FeverMode: End Fever Mode Eff");
		feverModeEff.SetActive (false);
	}
}
