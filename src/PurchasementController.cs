using UnityEngine;

	/* This is the script that handles the purchases of packages.
	 * A purchase is saved as "purchased_"+packageId, as the redeem codes
	 * and the facebook page do.
	 */ 

public class PurchasementController {

	public static bool CheckPurchasementSaveState(int packageId){
		return PlayerPrefs.GetInt("purchased_"+packageId) == 1;
	}

	// Returns true when the package may be downloaded: a free package, a purchased one, or one that is paid now.

	public static bool MakePurchasement(int packageId, string productid){

		if(productid == string.Empty || CheckPurchasementSaveState(packageId)){
			return true;
		}

		GameController.currentlypurchasingpackid = packageId;

		if(Billing.Buy(productid)){
			PlayerPrefs.SetInt("purchased_"+packageId, 1);
			return true;
		}

		return false;
	}
}
