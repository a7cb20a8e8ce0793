/*
 * Fades a sprite as its object moves away from where it started.
 */
using UnityEngine;

[AddComponentMenu("Game Tools/UIFadeOnDistance")]
public class UIFadeOnDistance : MonoBehaviour {

	public UISprite sprite;
	public float multiplier;
	
	private Vector3 startPosition;

	public void Start () {
		startPosition = transform.position;
	}

	public void Update () {
		float distance = Vector3.Distance(startPosition, transform.position);
		// Alpha is 1 minus distance times multiplier. With multiplier 0.5, moving 1 unit gives 0.5
		// and moving 2 units gives 0.
		sprite.alpha = (-(distance * multiplier) + 1);
	}
}
