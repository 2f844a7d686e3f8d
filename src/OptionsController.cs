using UnityEngine;

/// <summary>
/// The options page that opens with the creature-info book.
/// </summary>
public class OptionsController : MonoBehaviour {
	
	public GameObject go_root;
	
	static OptionsController _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(OptionsController)).Length > 1) {
			Debug.LogWarning("More than 1 OptionsController. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
	}
	
	public static OptionsController GetInstance() {
		return _Instance;
	}
	
	public void enablePage() {
		go_root.SetActive(true);
	}
}
