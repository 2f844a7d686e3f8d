/*
 * A view-switch button that reports its type to the view controller on click. enableBtn toggles
 * its collider, which decides whether NGUI delivers clicks, and tints the background and icon to
 * match.
 */
using UnityEngine;

public class CrossPromotionViewBtn : MonoBehaviour {
	public CrossPromotionViewController crossPromotionViewController;
	
	public CrossPromotionViewBtnType crossPromotionViewBtnType;
	
	public UISprite uis_bg;
	
	public UISprite uis_icon;
	
	public Color enableColor;
	public Color disableColor;
	
	void OnClick(){
		clicked();
	}
	
	void clicked(){
		crossPromotionViewController.clickedViewBtn(crossPromotionViewBtnType);
	}
	
	public void enableBtn(bool b){
		
		collider.enabled = b;
		
		uis_bg.color = b?enableColor:disableColor;
		uis_icon.color = b?enableColor:disableColor;
	}
}
