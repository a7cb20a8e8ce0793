using UnityEngine;
using System.Collections;

[AddComponentMenu("Nimbus Games/AdvertTexture")]
public class AdvertisementTextureController : MonoBehaviour {

	public int advertisementID;
	public int interval;
	private Texture2D texture;

	public void Start () {
		StartCoroutine(DownloadTexture());
	}

	public IEnumerator DownloadTexture () {
		WWWForm f = new WWWForm();
		f.AddField("advertisementID", advertisementID);
		WWW w = new WWW(GameController.GetBaseUrl() + "getAdvertisement.php", f);

		yield return w;
		// Applied even if the request failed, so w.texture is shown however the download ended.
		// The texture of the previous cycle is destroyed, and the download disposed once read.
		Destroy(texture);
		texture = w.texture;
		w.Dispose();
		renderer.material.SetTexture("_MainTex", texture);
		gameObject.GetComponent<MeshRenderer>().enabled = true;
		yield return new WaitForSeconds(interval);
		// An interval of 0 or less shows the advert once; each refresh starts a new coroutine.
		if(interval > 0){
			StartCoroutine(DownloadTexture());
		}
	}
}
