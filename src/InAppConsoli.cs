/*
 * Routes store buttons to IAPPlugin and keeps the remove-ads purchase in PlayerPrefs. Awake
 * publishes the component as the static Instance. For either of two matching skus, onSuccess sets
 * "RemoveAds" to 1, hides ads, disables the object tagged "RemoveAds" and saves, and isAdPurchased
 * reads that flag back.
 */
using UnityEngine;
using DRAVOLIN.Managers;
using System;
using UnityEngine.UI;

public class InAppConsoli : MonoBehaviour 
{

	public static InAppConsoli Instance;
	public Action<int> InAppFired;

	void Awake ()
	{
		InAppConsoli.Instance = this;
	}

	public bool isAdPurchased() {
		// Only the exact value 1 counts; a missing key reads as 0, so this returns false.
		if(PlayerPrefs.GetInt("RemoveAds") == 1) {
			return true;
		}
		return false;
	}

	public void OnRestoreBtnPress(){

		IAPPlugin.RestorePurchases();

	}
	
	public void OnRemoveADSBtnPress(string name){

		IAPPlugin.BuyProduct(name);

	}

	public void OnMoreAppsButtonPress() {
		Application.OpenURL(GameConstants.MOREAPPS);
	}

	public void onSuccess(string prod_name , string sku, float amount) 
	{
		Debug.Log("On Success Call");
		if (sku != null)
		{
			Debug.Log(sku + "???????????????????????");
		}

		switch(sku)
		{
		case "android.test.purchased":

			Debug.Log("******Removing Ads********");
			PlayerPrefs.SetInt("RemoveAds" , 1);
			ConsoliAds.Instance.hideAllAds();
			ConsoliAds.Instance.HideBanner();
			
			GameObject.FindGameObjectWithTag("RemoveAds").SetActive(false);
			
			PlayerPrefs.Save();
			break;

		case "com.wwc.removeads":

			Debug.Log("******Removing Ads********");
			PlayerPrefs.SetInt("RemoveAds" , 1);
			ConsoliAds.Instance.hideAllAds();
			ConsoliAds.Instance.HideBanner();
			
			GameObject.FindGameObjectWithTag("RemoveAds").SetActive(false);
			
			PlayerPrefs.Save();
			break;

		// Any other sku, including null, changes nothing.
		default :

			break;
		}
	}


}
