using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What differs between the projects built from these scripts, keyed by bundle ID.
/// </summary>
[System.Serializable]
public class ProjectProfile {
	public string bundleID;
	/// <summary>
	/// Prefix of the player's sprite names, and of an enemy's when enemyName is empty.
	/// </summary>
	public string projectTitle;
	public string enemyName;
	public bool canEnemyMove;
	public string defaultLanguage = "english";
	public CreatureSpriteSourceFacing creatureSpriteSourceFacing;
}

/// <summary>
/// Looks up the project profile of a bundle ID; the profiles are set in the scene.
/// </summary>
public class SwitchProjectController : MonoBehaviour {
	
	public List<ProjectProfile> projectProfiles;
	
	static SwitchProjectController _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(SwitchProjectController)).Length > 1) {
			Debug.LogWarning("More than 1 SwitchProjectController. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
	}
	
	public static SwitchProjectController GetInstance() {
		return _Instance;
	}
	
	ProjectProfile getProfile(string bundleID) {
		return projectProfiles.Find(p => p.bundleID == bundleID);
	}
	
	public string getProjectTitle(string bundleID) {
		return getProfile(bundleID).projectTitle;
	}
	
	public string getEnemyName(string bundleID) {
		return getProfile(bundleID).enemyName;
	}
	
	public bool canEnemyMove(string bundleID) {
		return getProfile(bundleID).canEnemyMove;
	}
	
	public string getDefaultLanguage() {
		return getProfile(PlatformSettings.GetInstance().currentBundleID).defaultLanguage;
	}
	
	public CreatureSpriteSourceFacing getCreatureSourceFacing() {
		return getProfile(PlatformSettings.GetInstance().currentBundleID).creatureSpriteSourceFacing;
	}
}
