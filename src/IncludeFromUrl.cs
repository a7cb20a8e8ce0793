/*
 * Downloads an asset bundle in a coroutine, then starts an additive async load of the named scene
 * and calls GameController.Collect. Update copies the download progress into a public field.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game Tools/IncludeFromUrl")]
public class IncludeFromUrl : MonoBehaviour {

	public string url = "http://downloads.example/GameServer/AppPackages/Dominos.unity3d";
	public string sceneName = "Dominos";

	private WWW download;
	private AssetBundle bundle;
	public float progress;
	
	public void Start () {
		StartCoroutine( StartDownload() );
	}

	public void Update () {
		// download is assigned in Start before the coroutine first yields, so it is already set by
		// the first Update.
		progress = download.progress;
	}

	public IEnumerator StartDownload () {

			download = WWW.LoadFromCacheOrDownload( url, Random.Range(1,1000) );

			yield return download;

			if(download.error != null){
				Debug.LogError( download.error );
				yield break;
			}

			bundle = download.assetBundle;
			Application.LoadLevelAdditiveAsync( sceneName );
			GameController.Collect();
	}
}
