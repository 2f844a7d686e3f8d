/*
 * Shows a paged creature profile panel. Opening it jumps to the player's current level, and Next
 * and Previous step between page 1 and that level. Each page draws its sprite and localized texts
 * from creatureInfo, indexed by page number. Button tints show whether each direction can still
 * move.
 */
using UnityEngine;

/// <summary>
/// The fields hold localization keys; updatePageInfo passes each one through Localization.Get.
/// </summary>
[System.Serializable]
public class CreatureInfo {
	public string height;
	public string hobby;
	public string desc;
}

/// <summary>
/// For controll the info. and texts
/// </summary>
public class CreatureInfoViewController : MonoBehaviour {
	
	public GameObject go_root;
	public UISprite uis_CreatureIcon;
	public UILabel uiLabel_desc;
	public UILabel uiLabel_height;
	public UILabel uiLabel_hobby;
	public UILabel uiLabel_currentLv;
	public UILabel uiLabel_Lv;
	
	
	public TweenScale ts_root;
	public TweenColor tc_root;
	
	public string creatureType;
	public CreatureInfo[] creatureInfo;
	
	public CreatureInfoBtn nextPageBtm;
	public CreatureInfoBtn previousPageBtn;
	
	
	static CreatureInfoViewController _Instance;
	int currentPage = 1;
	
	bool _isShowing = false;
	
	void Awake() {
		if (FindObjectsOfType(typeof(CreatureInfoViewController)).Length > 1) {
			Debug.LogWarning("More than 1 CreatureInfoViewController. Destroy");
			DestroyImmediate(this.gameObject);
			return;
		}
		_Instance = this;
	}
	
	public static CreatureInfoViewController GetInstance() {
		return _Instance;
	}
	
	public void clickedBtn(CreatureInfoBtnType cibt){
		
		if (!canClick()) {
			return;
		}
		switch (cibt) {
			case CreatureInfoBtnType.Close:
				showPage(false);
				break;
			case CreatureInfoBtnType.Next:
				if (currentPage != GameController.GetCurrentLv()) {
					AudioSet.playSFX("changePage");
				}
				// Clamps at the current level: at level 3, page 2 becomes 3 and page 3 stays 3.
				// The sound plays only when the page actually changes.
				currentPage = (currentPage + 1 >= GameController.GetCurrentLv()) ? GameController.GetCurrentLv() : currentPage + 1;
				updatePageInfo();
				updateBtn();
				break;
			case CreatureInfoBtnType.Previous:
				if (currentPage != 1) {
					AudioSet.playSFX("changePage");
				}
				currentPage = (currentPage - 1 < 1) ? 1 : currentPage - 1;
				updatePageInfo();
				updateBtn();
				break;
		}
	}
	
	public void showPage (bool b) {
		enablePage(b);
	}
	
	void enablePage (bool b) {
		_isShowing = b;
		go_root.SetActiveRecursively(b);
		// The sound plays on both opening and closing; only opening resets the page to the current
		// level.
		AudioSet.playSFX("openPage");
		if (b) {
			OptionsController.GetInstance().enablePage();
			currentPage = GameController.GetCurrentLv();
			updatePageInfo();
			updateBtn();
		}
	}
	
	void updatePageInfo () {

		uis_CreatureIcon.spriteName = creatureType +"_"+ currentPage + "_info";
		
		uis_CreatureIcon.MakePixelPerfect();
		
		// Pages start at 1 and index creatureInfo directly, so entry 0 is never shown and the
		// array needs at least current level + 1 entries.
		uiLabel_desc.text = Localization.Get(creatureInfo[currentPage].desc);
		if (uiLabel_hobby != null) {
			uiLabel_hobby.text = Localization.Get(creatureInfo[currentPage].hobby);
		}
		
		if (uiLabel_height != null) {
			uiLabel_height.text = Localization.Get(creatureInfo[currentPage].height);
		}
		uiLabel_currentLv.enabled = (currentPage == GameController.GetCurrentLv());
		
		// The total is lvRequeirement.Length minus one; e.g. a length of 6 on page 2 shows
		// "(2/5)".
		uiLabel_Lv.text = "(" + currentPage + "/" +(GameController.GetInstance().lvRequeirement.Length - 1) +")";
	}
	
	void updateBtn () {
		// Next greys out on the current level's page and Previous on page 1, matching the clamps
		// in clickedBtn.
		nextPageBtm.enableBtn(!(currentPage == GameController.GetCurrentLv()));
		previousPageBtn.enableBtn(!(currentPage == 1));
	}
	
	public bool isInCreatureInfo () {
		return _isShowing;
	}
	
	bool canClick () {
		return true;
	}
}
