/*
 * Routes each game button type to the controller that handles it; any other GameBtnType value does
 * nothing.
 */
using UnityEngine;
using ChartboostSDK;

/// <summary>
/// Carries out the game screen's buttons.
/// </summary>
public class GameViewController : MonoBehaviour {
	
	public void clickGameBtn(GameBtnType gbt) {
		switch (gbt) {
			case GameBtnType.Menu:
				CreatureInfoViewController.GetInstance().showPage(true);
				break;
			case GameBtnType.MoreGame:
				ChartboostController.showMoreApps(CBLocation.locationFromName("Default"));
				break;
			case GameBtnType.GetFeverMode:
				FeverModeViewController.GetInstance().clickedFeverModeBtn();
				break;
		}
	}
}
