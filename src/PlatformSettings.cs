using UnityEngine;

/// <summary>
/// Store identity of one build: bundle ID, version and the ad network keys.
/// </summary>
[System.Serializable]
public class PlatformInfo {
	public string bundleID;
	public string version;
	public string ChartBoostID;
	public string ChartBoostSignature;
	public string heyzapID;
}

/// <summary>
/// Holds this build's PlatformInfo and debug flag, set in the scene; currentPlatform is filled in
/// Awake, so readers must wake after it.
/// </summary>
public class PlatformSettings : MonoBehaviour {
	
	public bool isDebug = false;
	public PlatformInfo platformInfo;
	
	public static PlatformInfo currentPlatform;
	
	static PlatformSettings _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(PlatformSettings)).Length > 1) {
			Debug.LogWarning("More than 1 PlatformSettings. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
		currentPlatform = platformInfo;
	}
	
	public static PlatformSettings GetInstance() {
		return _Instance;
	}
	
	public static PlatformInfo GetCurrentPlatformInfo() {
		return currentPlatform;
	}
	
	public string currentBundleID {
		get { return currentPlatform.bundleID; }
	}
}
