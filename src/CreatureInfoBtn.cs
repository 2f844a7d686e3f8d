/*
 * Sends clicks to its CreatureInfoViewController with its button type. When disabled, it tints the
 * icon and optional background to half brightness; it still accepts clicks.
 */
using UnityEngine;

public class CreatureInfoBtn : MonoBehaviour {

	public CreatureInfoViewController creatureInfoViewController;
	public CreatureInfoBtnType creatureBtnType;
	public UISprite uis_Btn;
	public UISprite uis_Icon;
	
	private bool _isEnable = false;
	private Color disableColor = new Color(0.5f , 0.5f , 0.5f , 1f);
	private Color enableColor = new Color(1 , 1 , 1 , 1);
	
	void OnClick () {
		clicked();
	}
	
	void clicked () {
		creatureInfoViewController.clickedBtn(creatureBtnType);
	}
	
	public void enableBtn (bool b) {
		uis_Icon.color = b ? enableColor : disableColor;
		if (uis_Btn != null) {
			uis_Btn.color = b ? enableColor : disableColor;
		}
	}
}
