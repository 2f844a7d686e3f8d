/*
 * Chooses the config once, in Awake, and keeps it in memory; getCPData and any later reader see
 * whatever updateAppConfig last set, with no reload from PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// Holds the app config in use: the one saved from the server, else the local default in
/// Resources/AppConfig.xml.
/// </summary>
public class AppConfigController : MonoBehaviour {
	
	const string APP_CONFIG_KEY = "AppConfig";
	
	public AppConfig currentAppConfig;
	
	static AppConfigController _Instance;
	
	void Awake() {
		// A second copy removes its whole GameObject before _Instance or the config is touched, so
		// the first instance keeps serving every caller.
		if (FindObjectsOfType(typeof(AppConfigController)).Length > 1) {
			Debug.LogWarning("More than 1 AppConfigController. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
		loadAppConfig();
	}
	
	public static AppConfigController GetInstance() {
		return _Instance;
	}
	
	void loadAppConfig() {
		string xml = PlayerPrefs.GetString(APP_CONFIG_KEY, string.Empty);
		if (string.IsNullOrEmpty(xml)) {
			xml = ((TextAsset)Resources.Load("AppConfig")).text;
		}
		currentAppConfig = XMLSerializer.Deserialize<AppConfig>(xml);
	}
	
	public CPData getCPData() {
		return currentAppConfig.cpData;
	}
	
	public void updateAppConfig(AppConfig config) {
		currentAppConfig = config;
		// Stored under the key loadAppConfig reads first, so the next launch starts from this
		// config rather than the bundled one.
		PlayerPrefs.SetString(APP_CONFIG_KEY, XMLSerializer.Serialize(config));
		PlayerPrefs.Save();
	}
}
