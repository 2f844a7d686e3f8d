/*
 * Runs fever mode and the saved slots that feed it. showVideoAds starts an incentivized ad, and
 * each completed ad adds one saved slot, which is persisted at once and announced through
 * OnFeverModeUpdate. feverMode spawns three creatures, switches the generator to the fever
 * interval, puts the player into fever mode, clears the slots and plays fever music. It then
 * schedules finishFeverMode after feverModeSec, which restores the normal interval, player mode
 * and music.
 */
using UnityEngine;

public class FeverModeSystemController : MonoBehaviour {
    private static FeverModeSystemController _Instance = null;
    public static System.Action OnFeverModeUpdate;
    public static System.Action OnFeverModeStart;
    public static System.Action OnFeverModeEnd;
    /// <summary>
    /// Set by feverMode and finishFeverMode, or directly through setFeverMode.
    /// </summary>
    private bool _isFeverMode = false;

    void Awake()
    {
        if (FindObjectsOfType(typeof(FeverModeSystemController)).Length > 1)
        {
            Destroy(this);
        }
        _Instance = this;
        addListener();
    }

    void addListener()
    {
        AdMediationController.OnIncentivizedAdCompleted += onIncentivizedAdCompleted;
    }

    void removeListener()
    {
        AdMediationController.OnIncentivizedAdCompleted -= onIncentivizedAdCompleted;
    }

    void onIncentivizedAdCompleted()
    {
        finishedVideo();
    }

    void OnDestroy()
    {
        removeListener();
    }

	void Start () {
	
	}

    public static FeverModeSystemController GetInstance()
    { return _Instance; }

    public void setFeverMode(bool b)
    {
        _isFeverMode = b;
    }

    /// <summary>
    /// When the mediation layer can show a full-screen ad, an incentivized ad starts, and its
    /// completion adds a slot through the listener. When offline with a switchable network, a
    /// failure notice appears and the fever button's front layer is updated. In any other case
    /// nothing happens.
    /// </summary>
    public void showVideoAds()
    {
        if (AdMediationController.GetInstance().canLoadAndShowFullScreenAd())
        {
            AdMediationController.GetInstance().loadAndShowIncentivizedAd(0f, true);
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable && AdMediationController.GetInstance().canSwitchAdNetwork())
        {
            GameController.GetInstance().showInterstitialFailNotice();
            FeverModeViewController.GetInstance().updateFeverModeBtnFrontLayer(true);
        }
    }
    public void finishedVideo()
    {
        addFeverModeSlot(1);
    }
    public void feverMode()
    {
        Debug.Log("FeverMode: Start");
        // The coroutine runs on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine( CreatureGenerator.GetInstance().genCreatures(3));
        CreatureGenerator.GetInstance().updateGenCreature(GameController.GetInstance().feverModeGenSec);
        GobleCreatureController.GetInstance().updatePlayerFeverMode(true);
        resetFeverModeSlot(); 
        _isFeverMode = true;

        if (OnFeverModeStart != null)
            OnFeverModeStart();

        AudioSet.PlayFeverBgm();

        // Invoke finds the method by name, so renaming finishFeverMode would leave fever mode
        // without its scheduled end.
        Invoke("finishFeverMode", GameController.GetInstance().feverModeSec);
    }
    public void finishFeverMode()
    {
        Debug.Log("FeverMode: Finish");
        CreatureGenerator.GetInstance().updateGenCreature(GameController.GetInstance().normalModeGenSec);
        GobleCreatureController.GetInstance().updatePlayerFeverMode(false);
        _isFeverMode = false;

        if (OnFeverModeEnd != null)
            OnFeverModeEnd();

        AudioSet.PlayBgm();
    }

    public bool isInFeverMode()
    {
        return _isFeverMode;
    }

    public void addFeverModeSlot(int i)
    {
        GameData.GetInstance().currentPlayerData.savedFeverModeSlot += i;
        GameData.GetInstance().savePlayerData();
        if (OnFeverModeUpdate != null)
        {
            OnFeverModeUpdate();
        }
    }

    /// <summary>
    /// Unlike addFeverModeSlot, this saves the reset but does not raise OnFeverModeUpdate.
    /// </summary>
    public void resetFeverModeSlot()
    {
        GameData.GetInstance().currentPlayerData.savedFeverModeSlot = 0;
        GameData.GetInstance().savePlayerData();
    }
}
