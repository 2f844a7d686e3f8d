using UnityEngine;

/// <summary>
/// What the player has earned; saved in PlayerPrefs as XML.
/// </summary>
[System.Serializable]
public class PlayerData {
	public int currentLv = 1;
	public int currentExp = 0;
	public int savedFeverModeSlot = 0;
}

/// <summary>
/// Loads the player data in Awake and saves it on request.
/// </summary>
public class GameData : MonoBehaviour {
	
	const string PLAYER_DATA_KEY = "PlayerData";
	
	public PlayerData currentPlayerData;
	
	static GameData _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(GameData)).Length > 1) {
			Debug.LogWarning("More than 1 GameData. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
		loadPlayerData();
	}
	
	public static GameData GetInstance() {
		return _Instance;
	}
	
	void loadPlayerData() {
		string xml = PlayerPrefs.GetString(PLAYER_DATA_KEY, string.Empty);
		currentPlayerData = string.IsNullOrEmpty(xml) ? new PlayerData() : XMLSerializer.Deserialize<PlayerData>(xml);
	}
	
	public void savePlayerData() {
		PlayerPrefs.SetString(PLAYER_DATA_KEY, XMLSerializer.Serialize(currentPlayerData));
		PlayerPrefs.Save();
	}
}
