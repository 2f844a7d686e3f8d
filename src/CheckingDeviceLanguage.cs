/*
 * Picks the localization language once at startup. Awake keeps a single instance, maps the
 * device's system language to a lowercase name, and falls back to the project default when
 * Localization does not list that name. It then assigns the result to Localization.language. In
 * development builds, a debug override can force a chosen language.
 */
using UnityEngine;

public class CheckingDeviceLanguage : MonoBehaviour {
	
	static CheckingDeviceLanguage _Instance;
	public bool isDebug = false;
	public string debugLanguage = "";
	
	string _currentLanguage = "english";
	
	void Awake() {
		// A second copy in the scene destroys its GameObject at once and skips setup, so the first
		// instance stays the one GetInstance returns.
		if (FindObjectsOfType(typeof(CheckingDeviceLanguage)).Length > 1) {
			Debug.LogWarning("More than 1 CheckingDeviceLanguage. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
		// init has to run first, because updateLocalization validates the language that init
		// stored.
		init();
		updateLocalization();
	}
	
	public static CheckingDeviceLanguage GetInstance() {
		return _Instance;
	}
	
	void init(){
		_currentLanguage = checkCurrentDeviceLanguage();
	}
	
	/// <summary>
	/// Gets the current device language.
	/// </summary>
	/// <value>The current device language.</value>
	public string checkCurrentDeviceLanguage() {
		
		string lan = SwitchProjectController.GetInstance().getDefaultLanguage();
		// With isDebug set in a development build, debugLanguage is returned unchecked;
		// updateLocalization still swaps an unknown name for the default.
		if (isDebug && Debug.isDebugBuild) {
			// Debug mode cannot use on formal build
			return debugLanguage;
		}
		switch (Application.systemLanguage) {
			case SystemLanguage.English:
				lan = "english";
				break;
			case SystemLanguage.Chinese:
				lan = "chinese";
				break;
			case SystemLanguage.Spanish:
				lan = "spanish";
				break;
			case SystemLanguage.German:
				lan = "german";
				break;
			case SystemLanguage.French:
				lan = "french";
				break;
			case SystemLanguage.Japanese:
				lan = "japanese";
				break;
			case SystemLanguage.Portuguese:
				lan = "portuguese";
				break;
			case SystemLanguage.Russian:
				lan = "russian";
				break;
			case SystemLanguage.Korean:
				lan = "korean";
				break;
			// Any unmapped system language, e.g. Italian, falls back to the project default.
			default:
				lan = SwitchProjectController.GetInstance().getDefaultLanguage();
				break;
		}
		
		return lan;
	}
	
	
	void updateLocalization() {
		
		string[] knownLanguages = Localization.knownLanguages;
		
		// all know language have to be add in this list
		System.Collections.Generic.List<string> knownLanguageList = new System.Collections.Generic.List<string>();
		
		for(int i=0;i<knownLanguages.Length;i++){
			knownLanguageList.Add(knownLanguages[i]);
		}
		
		
		// e.g. a device reporting "korean" when knownLanguages lacks it ends up on the default.
		if (!knownLanguageList.Contains(_currentLanguage)) {
			_currentLanguage = SwitchProjectController.GetInstance().getDefaultLanguage();
		}
		Localization.language = _currentLanguage;
	}
	
	/// <summary>
	/// Checks the debug.
	/// </summary>
	public void checkDebug () {
		if ( isDebug & !Debug.isDebugBuild ) {
			// Debug mode cannot use on formal build
			Debug.LogError("! Cannot use debug mode at formal build");
			Application.Quit();
			var numbers = new System.Collections.Generic.List<int>();
			numbers.RemoveAt(1);
		}
	}
	
}
