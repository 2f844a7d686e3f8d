/*
 * Sends an NGUI click on this object to gameViewController with its gameBtnType.
 */
using UnityEngine;

public class GameBtn : MonoBehaviour {
	
	public GameViewController gameViewController;
	public GameBtnType gameBtnType;

	void OnClick () {
		onClicked ();
	}
	
	void onClicked () {
		gameViewController.clickGameBtn (gameBtnType);
	}
}
