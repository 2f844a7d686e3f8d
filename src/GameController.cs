using UnityEngine;

/// <summary>
/// Level and experience rules, the spawn and fever timings, and the start of the remote app
/// config fetch.
/// </summary>
public class GameController : MonoBehaviour {
	
	public static System.Action<int> OnLevelUp;
	public static System.Action<int, int> OnAddExp;
	
	/// <summary>
	/// Experience needed to leave each level, indexed by level from 1; element 0 is unused, so the
	/// top level is Length - 1.
	/// </summary>
	public int[] lvRequeirement;
	public float normalModeGenSec = 2;
	public float feverModeGenSec = 0.5f;
	public float feverModeSec = 10;
	public int slotToFeverMode = 3;
	
	static GameController _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(GameController)).Length > 1) {
			Debug.LogWarning("More than 1 GameController. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
	}
	
	/// <summary>
	/// The cross-promotion panel and ad mediation wait for the events of the app config fetch;
	/// remote points are redeemed once a launch.
	/// </summary>
	void Start() {
		RemoteServiceController.GetRemoteAppConfig();
		RemoteServiceController.GetRemotePoints();
	}
	
	public static GameController GetInstance() {
		return _Instance;
	}
	
	public static int GetCurrentLv() {
		return GameData.GetInstance().currentPlayerData.currentLv;
	}
	
	public static int GetCurrentExp() {
		return GameData.GetInstance().currentPlayerData.currentExp;
	}
	
	public static int GetCurrentLvRequireExp() {
		return _Instance.lvRequeirement[GetCurrentLv()];
	}
	
	/// <summary>
	/// One point; at the level's requirement the level rises and experience restarts at 0, except
	/// at the top level.
	/// </summary>
	public static void AddExp() {
		PlayerData pd = GameData.GetInstance().currentPlayerData;
		pd.currentExp += 1;
		bool isLevelUp = pd.currentExp >= GetCurrentLvRequireExp() && pd.currentLv < _Instance.lvRequeirement.Length - 1;
		if (isLevelUp) {
			pd.currentLv += 1;
			pd.currentExp = 0;
		}
		GameData.GetInstance().savePlayerData();
		
		if (isLevelUp && OnLevelUp != null) {
			OnLevelUp(pd.currentLv);
		}
		if (OnAddExp != null) {
			OnAddExp(pd.currentExp, GetCurrentLvRequireExp());
		}
	}
	
	/// <summary>
	/// For the debug button: back to level 1 with no experience, told to the views through the
	/// same events.
	/// </summary>
	public static void ResetLv() {
		PlayerData pd = GameData.GetInstance().currentPlayerData;
		pd.currentLv = 1;
		pd.currentExp = 0;
		GameData.GetInstance().savePlayerData();
		
		if (OnLevelUp != null) {
			OnLevelUp(pd.currentLv);
		}
		if (OnAddExp != null) {
			OnAddExp(pd.currentExp, GetCurrentLvRequireExp());
		}
	}
	
	public void showInterstitialFailNotice() {
		EtceteraController.ShowAlertWithTitleMessageAndButton(Localization.Get("FailNoticeTitle"), Localization.Get("FailNoticeMessage"), Localization.Get("FailNoticeButton"));
	}
}
