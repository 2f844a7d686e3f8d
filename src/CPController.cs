using UnityEngine;
using System.Collections;

/// <summary>
/// Fetches cross-promotion images and opens promoted apps that are installed.
/// </summary>
public class CPController : MonoBehaviour {
	
	public static System.Action<CPUnitData, Texture2D, bool> OnImageFetched;
	
	/// <summary>
	/// Screens with a longer side above this use the HD images.
	/// </summary>
	public int hdScreenSize = 1024;
	
	static CPController _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(CPController)).Length > 1) {
			Debug.LogWarning("More than 1 CPController. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
	}
	
	public static CPController GetInstance() {
		return _Instance;
	}
	
	public IEnumerator fetchImage(CPUnitData cpu, bool hd) {
		WWW www = new WWW(hd ? cpu.imageURLHD : cpu.imageURL);
		yield return www;
		bool succeeded = string.IsNullOrEmpty(www.error);
		if (!succeeded) {
			Debug.LogWarning("! CPC ! Image not fetched: " + www.error);
		}
		if (OnImageFetched != null) {
			OnImageFetched(cpu, succeeded ? www.texture : null, succeeded);
		}
	}
	
	public bool shouldUseHDSize() {
		return Mathf.Max(Screen.width, Screen.height) > hdScreenSize;
	}
	
	public bool isAppInstalled(string urlScheme) {
		return EtceteraController.applicationCanOpenUrl(urlScheme + "://");
	}
	
	/// <summary>
	/// Returns false, opening nothing, when the app is not installed.
	/// </summary>
	public bool openInstalledApp(string urlScheme) {
		if (!isAppInstalled(urlScheme)) {
			return false;
		}
		Application.OpenURL(urlScheme + "://");
		return true;
	}
}
