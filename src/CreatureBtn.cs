using UnityEngine;

public class CreatureBtn : MonoBehaviour {
	
	public CreaturesResponseController creaturesResponseController;
	
	/// <summary>
	/// Clicks count only while the creature is of type AI.
	/// </summary>
	void OnClick(){
		if (creaturesResponseController.currentCreatureType != CreatureType.AI) {
			return;
		}
		clicked();
	}
	
	void clicked(){
		creaturesResponseController.clicked();
	}
}
