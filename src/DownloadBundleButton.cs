/*
 * Shows a package entry in the shop and starts its purchase and download. Start fills the labels
 * and picks the tag sprite: the set packtag, then "update" if a purchase is saved, then
 * "installed" if this version is in the cache, with the last match winning. OnClick either shows a
 * "soon" popup or buys the package and hands its URLs to GameController.
 */
using UnityEngine;

[AddComponentMenu("Nimbus Games/DownloadBundleButton")]
public class DownloadBundleButton : MonoBehaviour {

	[System.Serializable]
	public class Targets{
		public UILabel label;
		public UILabel info;
		public UISprite packtagsprite;
		public UISprite packimgsprite;
	}

	public string assetBundleURL;
	public string packageQuestionsXMLURL;
	public bool usecache;
	public int packageId;

	public string packtag = "free";
	public string packimg = "1";
	public string label;
	public string info;
	public string productid = string.Empty;
	public int productver;

	public string messageBeforeBegin = string.Empty;
	public Targets targets;

	public void Start(){
		targets.label.text = label;
		targets.info.text = info;
		targets.packtagsprite.spriteName = packtag;
		targets.packimgsprite.spriteName = packimg;

		if(PurchasementController.CheckPurchasementSaveState(packageId)){
			targets.packtagsprite.spriteName = "ui_packtag_update";
		}
		if(Caching.IsVersionCached(assetBundleURL, productver)){
			targets.packtagsprite.spriteName = "ui_packtag_installed";
		}
	}

	public void OnClick () {
		// A product id that contains "soon" marks a pack that is not yet out. The id, with "soon"
		// removed, is shown as the popup text. For example, "soonWinter" shows "Winter".
		if(productid.Contains("soon")) {
			GameController.OpenPopup(productid.Replace("soon", string.Empty), LanguageManager.GetText("return"));
		}
		else{
			// A DownloadScreen that already exists blocks a second download. The download starts
			// only when MakePurchasement returns true.
			if(GameObject.Find("DownloadScreen") == null){
				if(PurchasementController.MakePurchasement(packageId, productid)){
					GameController.DownloadAssetBundle(assetBundleURL, packageQuestionsXMLURL, packageId, productver);
				}
			}
		}
	}
}
