using UnityEngine;

	/* This is the script of the loader scene.
	 * Its object holds the managers of the game and is kept
	 * when other scenes load.
	 */ 

[AddComponentMenu("Example Studio/_GameBuilder")]

public class _GameBuilder : MonoBehaviour {

	public static _GameBuilder instance;

	public bool isDevBuild;

	public void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
