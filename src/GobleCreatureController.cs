using UnityEngine;

/// <summary>
/// Turns taps on creatures into the player's moves: a fainted creature is eaten, any other is
/// knocked out.
/// </summary>
public class GobleCreatureController : MonoBehaviour {
	
	public CreaturesResponseController player;
	
	CreaturesResponseController _absorbingTarget;
	
	static GobleCreatureController _Instance;
	
	void Awake() {
		if (FindObjectsOfType(typeof(GobleCreatureController)).Length > 1) {
			Debug.LogWarning("More than 1 GobleCreatureController. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
		addListener();
	}
	
	public static GobleCreatureController GetInstance() {
		return _Instance;
	}
	
	void addListener() {
		CreaturesResponseController.OnClickedTarget += onClickedTarget;
		CreaturesResponseController.OnFinishAbsorb += onFinishAbsorb;
	}
	
	void removeListener() {
		CreaturesResponseController.OnClickedTarget -= onClickedTarget;
		CreaturesResponseController.OnFinishAbsorb -= onFinishAbsorb;
	}
	
	void OnDestroy() {
		removeListener();
	}
	
	/// <summary>
	/// Taps are ignored while the player is still eating.
	/// </summary>
	void onClickedTarget(CreaturesResponseController target) {
		if (player.isInAbsorbing()) {
			return;
		}
		if (target.getCurrentAnimationType() == CreatureAnimationType.Die) {
			_absorbingTarget = target;
			player.absorbTarget(target.transform.localPosition);
		} else {
			player.attTarget(target.transform.localPosition);
			target.attByPlayer(player.transform.localPosition);
		}
	}
	
	/// <summary>
	/// The eaten creature goes back to the pool and the player wanders again.
	/// </summary>
	void onFinishAbsorb(Vector3 v) {
		_absorbingTarget.deactiveCreature();
		CreatureGenerator.GetInstance().restoreCreature(_absorbingTarget.gameObject);
		_absorbingTarget = null;
		player.randomAnimation();
	}
	
	public void updatePlayerFeverMode(bool b) {
		player.isFeverMode = b;
	}
}
