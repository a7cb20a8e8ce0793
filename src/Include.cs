/*
 * Waits the configured delay, then loads the named scene with one of four Unity level-load calls
 * chosen by the async and additive flags. It can also destroy its own GameObject afterwards.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game Tools/GameRoot")]
public class Include : MonoBehaviour {

	public string sceneName;
	public Settings settings; 
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so the delay pauses here without blocking
	/// the frame.
	/// </summary>
	public IEnumerator Start () {

		yield return new WaitForSeconds(settings.delay);

		if(!settings.async && !settings.additive){ Application.LoadLevel( sceneName ); }
		else if(!settings.async && settings.additive){ Application.LoadLevelAdditive( sceneName ); }
		else if(settings.async && settings.additive){ Application.LoadLevelAdditiveAsync( sceneName ); }
		else if(settings.async && !settings.additive){ Application.LoadLevelAsync( sceneName ); }

		if(settings.destroyAfterLoad){
			Destroy( gameObject );
		}
	}

	[System.Serializable]
	public class Settings {
		public bool additive;
		public bool async;
		public bool destroyAfterLoad;
		public float delay;
	}
}
