/*
 * Subscribes to GameController.OnLevelUp from Awake until destroyed. Each level-up shows the root
 * and replays its tween, and finishEff hides it and passes OnFinishEff on.
 */
using UnityEngine;

/// <summary>
/// Plays the level-up view; its tween's finished callback must be finishEff.
/// </summary>
public class LevelUpViewController : MonoBehaviour {
	
	public static System.Action OnFinishEff;
	
	public GameObject go_root;
	public UITweener tween_root;
	
	void Awake() {
		addListener();
	}
	
	void addListener() {
		GameController.OnLevelUp += onLevelUp;
	}
	
	void removeListener() {
		GameController.OnLevelUp -= onLevelUp;
	}
	
	void OnDestroy() {
		removeListener();
	}
	
	void onLevelUp(int lv) {
		go_root.SetActive(true);
		// Rewinds first, so a level-up during a running effect plays it from the start.
		tween_root.ResetToBeginning();
		tween_root.Play(true);
	}
	
	public void finishEff() {
		go_root.SetActive(false);
		if (OnFinishEff != null) {
			OnFinishEff();
		}
	}
}
