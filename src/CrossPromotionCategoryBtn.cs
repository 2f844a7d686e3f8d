/*
 * A category button: a click passes its profile's name to the view controller, and setCategory
 * stores the profile and shows its iconID sprite.
 */
using UnityEngine;

public class CrossPromotionCategoryBtn : MonoBehaviour {

	public CPCategoryProfile cpCategoryProfile;
	
	public CrossPromotionViewController crossPromotionViewController;
	
	public UISprite uis_categoryIcon;
	
	void OnClick(){
		clicked();
	}
	
	void clicked(){
		crossPromotionViewController.clickedCategory(cpCategoryProfile.name);
	}
	
	public void setCategory(CPCategoryProfile profile){
		cpCategoryProfile = profile;
		updateIcon();
	}
	
	public void updateIcon(){
		uis_categoryIcon.spriteName = cpCategoryProfile.iconID;
	}
}
