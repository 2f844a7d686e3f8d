using UnityEngine;

/// <summary>
/// Serializable so profiles can be edited inside other components.
/// </summary>
[System.Serializable]
public class CreatureProfile {
	// if it is special, never use enemy damage index, use last of player's
	public bool isSpecial;
	
	public int enemyLv;
}
