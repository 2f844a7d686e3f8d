using UnityEngine;

public class CreatureBtn : MonoBehaviour {
	
	public CreaturesResponseController creaturesResponseController;
	
	/// <summary>
	/// Clicks count only while the creature is of type Character.
	/// </summary>
	void OnClick(){
		if (creaturesResponseController.currentCreatureType != CreatureType.Character) {
			return;
		}
		clicked();
	}
	
	void clicked(){
		creaturesResponseController.clicked();
	}
}
