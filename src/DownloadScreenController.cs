/*
 * Runs the package download screen. Start copies the URLs from
 * GameController.DownloadAssetBundleValues and starts StartDownloadPackage. That coroutine fetches
 * the asset bundle, cached under productver, together with the question XML. It then records in
 * useXML whether the XML parsed, and calls GameController.LoadSitation. Each frame, Update mirrors
 * the bundle progress onto the slider.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Nimbus Games/DownloadScreenController")]
public class DownloadScreenController : MonoBehaviour {
	
	[System.Serializable]
	public class Targets{
		public UISlider progressSlider;
		public UILabel detailLabel;
	}

	public string assetBundleURL = string.Empty;
	public string packageQuestionsXMLURL = string.Empty;
	public float assetBundleProgress;
	private WWW assetBundleDownload;
	private WWW packageQuestionsXMLDownload;
	private AssetBundle assetBundleFile;
	
	public Targets targets;

	public void Start () {
		targets.detailLabel.text = LanguageManager.GetText("packagedownloading");

		assetBundleURL = GameController.DownloadAssetBundleValues.assetBundleURL;
		packageQuestionsXMLURL = GameController.DownloadAssetBundleValues.packageQuestionsXMLURL;

		// StartCoroutine runs up to the first yield, so assetBundleDownload is set before the
		// first Update reads it.
		StartCoroutine(StartDownloadPackage());
	}
	
	public IEnumerator StartDownloadPackage () {
		GameController.Log("Package Downloader", "Started downloading Assetbundle (Version:" + GameController.DownloadAssetBundleValues.productver + ")");
		
		// Both requests start before either is awaited, so the two downloads run at the same time.
		// The bundle is served from the cache when this version is already stored there.
		assetBundleDownload = WWW.LoadFromCacheOrDownload(assetBundleURL, GameController.DownloadAssetBundleValues.productver);
		packageQuestionsXMLDownload = new WWW (packageQuestionsXMLURL);

		yield return assetBundleDownload;
		yield return packageQuestionsXMLDownload;
		
		// A download error opens the error popup and closes this screen over the package list; an
		// invalid bundle is only logged, and the flow still goes on to DownloadCompleted.
		if(!string.IsNullOrEmpty(assetBundleDownload.error)){
				GameController.Log("Package Downloader", "AssetBundle is not available!");
				GameController.OpenPopup("Oops! Er is iets fout gegaan...","Ga door");
				Destroy(gameObject);
				yield break;
		}
		
		while (!assetBundleDownload.isDone) {
			yield return null;
		}
		
		if (assetBundleDownload.assetBundle == null) {
			GameController.Log("Package Downloader", "Is not a valid assetAssetBundle!");
		}

		// Without a download error the XML is parsed and useXML is set, so GameController knows
		// whether pack questions exist; malformed XML counts as none.
		if (packageQuestionsXMLDownload.error == null) {
			try {
				GameController.DownloadAssetBundleValues.packageQuestionsXML.LoadXml(packageQuestionsXMLDownload.text);
				GameController.DownloadAssetBundleValues.useXML = true;
			} catch (System.Xml.XmlException) {
				GameController.DownloadAssetBundleValues.useXML = false;
			}
		}
		else{
			GameController.DownloadAssetBundleValues.useXML = false;
		}
		
		DownloadCompleted();
	}
	
	public void DownloadCompleted () {
		GameController.Log("Package Downloader", "Download complete!");
		
		GameController.LoadSitation();
	}
	
	public void Update(){
		assetBundleProgress = assetBundleDownload.progress;
		targets.progressSlider.sliderValue = assetBundleProgress;
		// Above 0.99 progress, for example 0.995, the label changes to the extracting text.
		if(assetBundleProgress > 0.99f){
			targets.detailLabel.text = LanguageManager.GetText("packageextracting");
		}
	}
}
