/*
 * Fetches the package list and a server notice together, then fills the screen with one cloned
 * download button per package, or shows a message instead. Start hides the template button and
 * launches StartDownload, which calls PlacePackages only when the notice is empty and the list
 * request has no error. PlacePackages reads each package's fields, which are separated by ';'
 * between packages and ':' within one, into the button's DownloadBundleButton, then destroys the
 * template.
 */
using UnityEngine;
using System;
using System.Collections;

	/* This is the script that manageges the Package Screen
	 * It downloads the package list from the server and places
	 * a download button for every package.
	 */ 

	[AddComponentMenu("Example Studio/PackageScreenController")]

public class PackageScreenController : MonoBehaviour {

	[Serializable] public class Targets{
		public GameObject packageButtonContainer;
		public UILabel label_message;
	}
	public Targets targets;


	// This function starts downloading the package list.

	public void Start(){

		targets.packageButtonContainer.SetActive (false);

		StartCoroutine(StartDownload());

		targets.label_message.text = LanguageManager.GetText("packagesloading");

	}

	public WWW packageList;
	public WWW packagemessage;

	public IEnumerator StartDownload(){

			GameController.Log("Packages Controller","Downloading List From "+GameController.GetBaseUrl()+"checkPackages.php");
		
			// The app version goes in the query string of both requests, which run at the same
			// time and are waited on one after the other.
			packageList = new WWW(GameController.GetBaseUrl()+"checkPackages.php?v="+GoogleAnalytics.instance.appVersion);
		
			packagemessage = new WWW(GameController.GetBaseUrl()+"params/packagemessage.php?v="+GoogleAnalytics.instance.appVersion);
		
			yield return packageList; // Wait till the result string is downloaded
		
			yield return packagemessage;

			GameController.Log("Package Screen","Download Message: "+packageList.error);

			// A notice shorter than two characters counts as no notice; any longer text replaces
			// the package list on screen.
			if(packagemessage.text.Length < 2){
				if(packageList.error == null){ // We are online

					targets.label_message.gameObject.SetActive(false);

					PlacePackages(packageList.text.Split (';'));

				}else{ // We are offline

					

					targets.label_message.text = LanguageManager.GetText("packagesloadingfailed");
				

				}
			}else{
				targets.label_message.text = packagemessage.text;
			}
		
	}

	// This function places the packages

	public void PlacePackages(string[] packagesFiles){

		for (int i = 0; i < packagesFiles.Length; i++) { // For enery server package
			// Fields by position: file name, tag, image, product version, info, product id; an
			// entry with fewer than six fields stops at the first missing one.
			string[] serverPackage = packagesFiles[i].Split(':');

			// The id is taken from the file name with the extension and every non-digit, non-dot
			// character removed, so "A_12_Basics.unity3d" gives 12.
			int packIDResult = int.Parse(System.Text.RegularExpressions.Regex.Replace(serverPackage[0].Replace(".unity3d", string.Empty), "[^0-9.]", string.Empty));

			GameObject menuPackageButton = (GameObject) GameObject.Instantiate(targets.packageButtonContainer);
			menuPackageButton.name = "Button_Pack_"+i;
			menuPackageButton.SetActive(true);
			menuPackageButton.transform.parent = targets.packageButtonContainer.transform.parent;
			menuPackageButton.transform.position = targets.packageButtonContainer.transform.position;
			menuPackageButton.transform.localScale = targets.packageButtonContainer.transform.localScale;
			// Each clone sits 220 units below the one before it, counting from the template's own
			// position.
			menuPackageButton.transform.localPosition -= new Vector3(0,220*i,0);

			// The label below drops the first two characters of the file name, its extension and
			// any platform word, and turns underscores into spaces, so the first entry
			// "A_12_Basics.unity3d" shows as "1. 12 Basics".
			DownloadBundleButton downloadBundleScript = menuPackageButton.GetComponent<DownloadBundleButton> ();

			// This function corrects the displayed pack name

				downloadBundleScript.label = ""+(i+1)+". "+serverPackage[0].Substring(2,serverPackage[0].Length-2).Replace(".unity3d",string.Empty).Replace("_"," ").Replace("Android",string.Empty).Replace("Webplayer",string.Empty).Replace("iOs",string.Empty).Replace("ios",string.Empty).Replace("Ios",string.Empty);

				downloadBundleScript.assetBundleURL = GameController.GetBaseUrl()+"packages/"+serverPackage[0];

				downloadBundleScript.packageId = packIDResult;

				downloadBundleScript.packageQuestionsXMLURL = GameController.GetBaseUrl()+"packagequestions/"+serverPackage[0].Replace(".unity3d",string.Empty)+".xml";

				downloadBundleScript.packtag = "ui_packtag_"+serverPackage[1];
			
				downloadBundleScript.packimg = "ui_packimage_"+serverPackage[2];
			
				downloadBundleScript.productver = int.Parse (serverPackage[3]);

				downloadBundleScript.info = serverPackage[4];

				downloadBundleScript.productid = ""+serverPackage[5];

				// In detail mode the info text is replaced with the server id and pack version.
				if(PlayerPrefs.HasKey("detailmode") && PlayerPrefs.GetInt("detailmode") == 1){
					downloadBundleScript.info = "Server ID : "+packIDResult+"\nPack Verion : "+downloadBundleScript.productver;
				}

			
		}
		

		// The template is destroyed only after the loop, because every clone copies its parent,
		// position and scale from it.
		Destroy (targets.packageButtonContainer);

	}


}
