/*
 * Shows one cross-promotion entry whose image is fetched through CPController. updateCPUnitData
 * stores the data, gives icon-type entries their own copy of the material, hides the icon,
 * subscribes to OnImageFetched, starts the spinner and starts the fetch. The handler accepts only
 * a result matching this entry's urlScheme and cpType; it then sets the texture, shows the
 * installed badge when the app is present, unsubscribes and stops the spinner. enableBtn
 * unsubscribes and frees the material copy, and a click forwards the data to the view controller.
 */
using UnityEngine;

public class CrossPromotionGenericBtn : MonoBehaviour {
	
	public CrossPromotionViewController crossPromotionViewController;
	
	public CPUnitData currentCPUnitData;
	
	public Material material;
	
	public Texture2D t_loadingIcon;
	
	public UITexture uit_icon;
	
	public UISprite uis_installedIcon;
	
	private bool _isUsingNewMaterial;
	
	public AutoRotate rotate;
	
	/// <summary>
	/// The material destroyed here is the per-button copy made in updateCPUnitData; its texture is
	/// read after the Destroy call. An image still on its way is no longer waited for.
	/// </summary>
	public void enableBtn(bool b){
		
		removeListener();
		gameObject.SetActive(b);
		if(_isUsingNewMaterial && uit_icon.material != null){
			Destroy (uit_icon.material);
			
			if(uit_icon.material.mainTexture != null){
				Destroy (uit_icon.material.mainTexture);

			}
		}
	}
	
	public void updateCPUnitData(CPUnitData cpu){
		
		currentCPUnitData = cpu;
		
		if(cpu.cpType == CPType.Icon_Bar || cpu.cpType == CPType.Icon_Panel){
			Material m = Instantiate (material) as Material;
			uit_icon.material = m;
			_isUsingNewMaterial = true;

		}

		if(uis_installedIcon != null){
			uis_installedIcon.enabled = false;
		}
		
		uit_icon.enabled = false;
		
		// Removing before adding keeps a single subscription when the same button is updated
		// repeatedly.
		removeListener();
		addListener();
		if (rotate != null) {
			rotate.activeLoading(true);
		}

		StartCoroutine(CPController.GetInstance().fetchImage(cpu, CPController.GetInstance().shouldUseHDSize()));
	}

	void addListener(){
		CPController.OnImageFetched += onImageFeteched;
	}
	
	void removeListener(){
		CPController.OnImageFetched -= onImageFeteched;
	}
	
	void OnDestroy(){
		removeListener();
	}
	
	void onImageFeteched(CPUnitData cpud, Texture2D t, bool b){
		// OnImageFetched is shared by every button, so each one keeps only the image for its own
		// entry.
		if(cpud.urlScheme == currentCPUnitData.urlScheme && cpud.cpType == currentCPUnitData.cpType){

			updateIcon(t);
			removeListener();
			if (rotate != null) {
				rotate.activeLoading(false);
			}
		}
	}
	
	void updateIcon(Texture2D t){
		
		uit_icon.enabled = true;
		uit_icon.material.mainTexture = t;
		
		// Buttons without an installed badge just show the image.
		if(uis_installedIcon == null) return;
		
		uis_installedIcon.enabled = CPController.GetInstance().isAppInstalled(currentCPUnitData.urlScheme);
	}
	
	void OnClick(){
		clicked ();
	}
	
	void clicked(){
		
		crossPromotionViewController.clickedGenericBtn(currentCPUnitData);
	}
}
